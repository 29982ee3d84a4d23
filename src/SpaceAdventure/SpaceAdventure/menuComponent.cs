/*
 * Keeps a fixed list of menu texts and the index of the highlighted one. The index moves one step
 * per new Up or Down press, found by comparing each keyboard state with the one from the previous
 * call, and stops at either end. Draw stacks the texts downward from a start point, colouring the
 * active one differently. The caller must pass the keyboard state to Press_keys on every frame for
 * the press edges to be detected.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpaceAdventure
{
    public class menuComponent
    {
        /// <summary>
        /// Sized once by the constructor; AddElement must fill every index from 0 to numElementos -
        /// 1.
        /// </summary>
        private String[] elementos;
        private Color colorNormal;
        private Color colorActivo;
        private Vector2 posicion;
        private SpriteFont fuente;
        private int separacion;
        private int activo = 0;
        /// <summary>
        /// Starts as the default state with no keys down, so a key already held at the first call
        /// counts as a press.
        /// </summary>
        private KeyboardState oldteclado;

        // La textura y el juego llegan desde Game1.Initialize, antes de LoadContent: la textura es null ahi y el menu no la usa.
        public menuComponent(Texture2D textura, Game juego, int numElementos, Color colorNormal, Color colorActivo, Vector2 posicion, SpriteFont fuente, int separacion)
        {
            elementos = new String[numElementos];
            this.colorNormal = colorNormal;
            this.colorActivo = colorActivo;
            this.posicion = posicion;
            this.fuente = fuente;
            this.separacion = separacion;
        }

        public void AddElement(int indice, String texto)
        {
            elementos[indice] = texto;
        }

        public void Press_keys(KeyboardState teclado)
        {
            // Only the first frame of a hold counts, and the index stays within 0..Length-1.
            if (teclado.IsKeyDown(Keys.Down) && oldteclado.IsKeyUp(Keys.Down) && activo < elementos.Length - 1)
                activo++;
            if (teclado.IsKeyDown(Keys.Up) && oldteclado.IsKeyUp(Keys.Up) && activo > 0)
                activo--;
            // Saved after both checks, so the next call compares against this frame.
            oldteclado = teclado;
        }

        // Empieza en 1: el primer elemento es el 1
        public int Element_active()
        {
            return activo + 1;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 pos = posicion;
            for (int i = 0; i < elementos.Length; i++)
            {
                spriteBatch.DrawString(fuente, elementos[i], pos, i == activo ? colorActivo : colorNormal);
                // For example, with a start Y of 100 and a spacing of 40, the items are drawn at
                // 100, 140 and 180.
                pos.Y += separacion;
            }
        }
    }
}
