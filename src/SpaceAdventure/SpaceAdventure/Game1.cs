/*
 * Runs a side-scrolling shooter on XNA as a state machine, where the static field estado selects
 * which branch of Update and Draw runs each frame (0 menu, 1 play, 2 instructions, 3 credits, 4
 * game over, 5 name entry). The sprite classes nested inside Game1 read and write the enclosing
 * class's static state directly, so keyboard input, lives, score and the three bullets are shared
 * between Game1.Update and each sprite's own update. Initialize reads the viewport size and seeds
 * a five-entry high-score XML file if none exists, and LoadContent then sizes each sprite from
 * that width. When lives run out, play moves to state 4, which merges the score into the file once
 * and then redraws the table from disk.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SpaceAdventure
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Holds the high-score table as parallel arrays, where entry i pairs PlayerName[i] with
        /// Score[i]; SaveHighScore keeps the entries in descending score order. XmlSerializer
        /// writes and reads the public fields, so both arrays and Count round-trip through the
        /// file.
        /// </summary>
        [Serializable]
        public struct HighScoreData
        {
            public string[] PlayerName;
            public int[] Score;
            public int Count;
            /// <summary>
            /// Allocates both arrays with count slots and sets Count to match; every loop over the
            /// table uses Count as its bound, so Count must equal the array lengths.
            /// </summary>
            public HighScoreData(int count)
            {
                this.PlayerName = new string[count];
                this.Score = new int[count];
                this.Count = count;
            }
        }
        /// <summary>
        /// This is a relative path, so the file is resolved against the process's current working
        /// directory.
        /// </summary>
        public readonly string HighScoresFilename = "highscores.xml";

        /// <summary>
        /// FileMode.Create truncates any existing file, so each save replaces the whole table
        /// rather than appending to it.
        /// </summary>
        public static void SaveHighScores(HighScoreData data, String filename)
        {
            using (Stream stream = File.Open(filename, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                serializer.Serialize(stream, data);
            }
        }

        /// <summary>
        /// Expects a file written by SaveHighScores. Initialize creates one on first run, so the
        /// reads made at game over find a table.
        /// </summary>
        public static HighScoreData LoadHighScores(string filename)
        {
            HighScoreData data;
            using (Stream stream = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                data = (HighScoreData)serializer.Deserialize(stream);
            }
            return data;
        }

        /// <summary>
        /// Inserts the current score into the saved table if it beats an entry. The scan finds the
        /// first slot with a strictly lower score, shifts every entry from there down by one place
        /// and drops the last. Example: scores 50, 30, 0, 0, 0 with puntuacion 40 give scoreIndex
        /// 1; the shift copies slot 3 to 4, 2 to 3 and 1 to 2, then slot 1 becomes 40, giving 50,
        /// 40, 30, 0, 0. A score equal to an entry never goes above it, and a score of 0 never
        /// enters a table of zeros.
        /// </summary>
        private void SaveHighScore()
        {
            HighScoreData data = LoadHighScores(HighScoresFilename);
            int scoreIndex = -1;
            for (int i = 0; i < data.Count; i++)
            {
                if (puntuacion > data.Score[i])
                {
                    scoreIndex = i;
                    break;
                }
            }
            // A value of -1 means no entry was beaten, so the file is left unchanged.
            if (scoreIndex > -1)
            {
                // Walks from the bottom up so that each entry is copied before its slot is
                // overwritten.
                for (int i = data.Count - 1; i > scoreIndex; i--)
                {
                    data.PlayerName[i] = data.PlayerName[i - 1];
                    data.Score[i] = data.Score[i - 1];
                }
                // The name comes from the name-entry screen (estado 5).
                if (NombreJugador == "")
                    data.PlayerName[scoreIndex] = "ANONIMO";
                else
                    data.PlayerName[scoreIndex] = NombreJugador;
                
                data.Score[scoreIndex] = puntuacion;
                    SaveHighScores(data, HighScoresFilename);
            }
        }




        /// <summary>
        /// Top-left corner of the high-score header on the game-over screen. Draw works on a copy
        /// of this Vector2, so the field itself never moves.
        /// </summary>
        private Vector2 posPuntuaciones = new Vector2(230, 200);
        private String NombreJugador = "";
        /// <summary>
        /// Keys held this frame and last frame during name entry; comparing the two arrays finds
        /// keys that were just pressed. The old array starts empty, so every key held on the first
        /// frame counts as new.
        /// </summary>
        private Keys[] teclasPulsadas;
        private Keys[] oldteclasPulsadas = new Keys[0];

        /// <summary>
        /// The audio objects are static so the nested sprite classes can call PlayCue on the sound
        /// bank.
        /// </summary>
        private static AudioEngine audio;
        private static SoundBank sonido;
        private static WaveBank onda;
        private static Song musFondo;

        /// <summary>
        /// Current and previous keyboard snapshots. Update reads teclado first and copies it into
        /// oldteclado last, so a test of down-now and up-before fires once per press. The player
        /// sprite reads teclado directly, so teclado must be set before jugador.Update runs.
        /// </summary>
        private static KeyboardState teclado;
        private static KeyboardState oldteclado;


        /// <summary>
        /// Shared sprite shape: a texture drawn stretched into rectangulo, plus a visibility flag
        /// that the game checks before drawing or testing collisions.
        /// </summary>
        public class SpriteBase
        {

            public bool visible = false;
            public Texture2D textura;
            public Rectangle rectangulo;

            protected float X;
            protected float Y;
            protected float velocidadX;
            protected float velocidadY;
            protected float factorAncho;
            protected float ticksCruzaPantalla;

            public bool Visible()
            {
                return visible;
            }


            public void cargaTextura(Texture2D textura)
            {
                this.textura = textura;
            }

            /// <summary>
            /// Width is a fraction of the screen width, and height keeps the texture's aspect
            /// ratio, so textura must be loaded first. Example: with ancho 800 and a factor of 0.05
            /// the width is 40, and a 64 by 48 texture then gives a height of 40 * 48 / 64 = 30.
            /// Integer division truncates the height.
            /// </summary>
            public void configRectangulo(float factorAncho)
            {
                rectangulo.Width = (int)(Game1.ancho * factorAncho);
                rectangulo.Height = (rectangulo.Width * textura.Height) / textura.Width;
            }

            public virtual void Dibujar(SpriteBatch spriteBatch)
            {
                spriteBatch.Draw(textura, rectangulo, Color.White);
            }

            /// <summary>
            /// Empty by default. Only the player overrides it; enemies use their own parameterless
            /// Update instead.
            /// </summary>
            public virtual void Update(Game1 game)
            {

            }

        }

        /// <summary>
        /// The single player and exactly three bullets are static so the nested enemy class can
        /// test collisions against them; at most three shots can be in flight.
        /// </summary>
        static SpriteJugador jugador = new SpriteJugador();
        static SpriteBala bala = new SpriteBala();
        static SpriteBala bala2 = new SpriteBala();
        static SpriteBala bala3 = new SpriteBala();

        /// <summary>
        /// Pool of enemies created in Initialize and reused: a destroyed or escaped enemy is hidden
        /// and respawned later instead of being removed.
        /// </summary>
        ArrayList enemigos = new ArrayList();

        /// <summary>
        /// Position and size of the first life icon on the HUD.
        /// </summary>
        Rectangle reciconovida = new Rectangle(80, 6, 28, 18);

        /// <summary>
        /// Game-wide state, kept static for the nested sprites. vidas counts lives, estado selects
        /// the screen, tempEnemigos counts play frames, and nivel is the spawn interval in frames,
        /// which drops as the score rises.
        /// </summary>
        static int vidas = 3;
        static int estado = 0;
        static int totalEnemigos = 20;
        static int tempEnemigos = 1;
        static int puntuacion = 0;
        static int nivel = 100;

        Color ColorTitulo = new Color(255, 0, 0, 0);
        Vector2 PosicionTitulo = new Vector2(100, 10);
        Vector2 nivPos = new Vector2(700, 5);

        /// <summary>
        /// Makes game over save the score only once: each play frame sets it to 0, and game over
        /// sets it to 1 after saving.
        /// </summary>
        int puntuacionGuardada = 0;

        string[] instrucciones = new string[9]{"A bordo de la nave Estrella-wing debes cruzar el espacio.",
        "Pero espera, Acabas de entrar en una zona de meteoritos!!",
        "Utiliza tu arma para disparar misiles(3) a los meteoritos",
        "A medida que avances la frecuendia de los meteoritos aumentara.",
        "Ten cuidado!!", " ", "Controles:", "   Flechas direccion - Direccion Nave",
        "   Espacio - Disparo" };

        string[] creditos = new string[6] { "Titulo:", "   Space Adventure", "Creado por:", "   Carlos Ruiz Ortega",
        "Como proyecto para:", "   Programacion en Lenguajes Estructurados (DAI)" };

        string[] intro = new string[6]{"BIENVENIDO!!","Tu aventura en Space Adventure comienza aqui,", "Pero antes...",
        "Puedes indicarnos tu nombre?","", " Nombre:"};

        public class SpriteJugador : SpriteBase
        {

            /// <summary>
            /// Starts near the left edge, vertically centred. This needs alto, which Initialize
            /// sets before LoadContent calls this method.
            /// </summary>
            public void creaJugador()
            {
                rectangulo.X = 10;
                rectangulo.Y = alto / 2;
                
            }

            /// <summary>
            /// Moves 3 pixels per frame for each arrow key held, so diagonal moves combine. Each
            /// axis is clamped: Y stays between 20 and alto minus the sprite height, and X stays
            /// between 0 and half the screen width minus the sprite width, keeping the ship in the
            /// left half. When the ship reaches or passes a bound, it snaps to that bound instead
            /// of moving.
            /// </summary>
            public override void Update(Game1 game)
            {
                if (teclado.IsKeyDown(Keys.Down))
                {

                    if (rectangulo.Y >= Game1.alto - rectangulo.Height)
                    {
                        rectangulo.Y = Game1.alto - rectangulo.Height;
                    }
                    else
                        rectangulo.Y += 3;
                }

                if (teclado.IsKeyDown(Keys.Up))
                {

                    if (rectangulo.Y <= 20)
                    {
                        rectangulo.Y = 20;
                    }
                    else
                        rectangulo.Y -= 3;
                }

                if (teclado.IsKeyDown(Keys.Left))
                {

                    if (rectangulo.X <= 0)
                    {
                        rectangulo.X = 0;
                    }
                    else
                        rectangulo.X -= 3;
                }

                if (teclado.IsKeyDown(Keys.Right))
                {

                    if (rectangulo.X >= (Game1.ancho / 2) - rectangulo.Width)
                    {
                        rectangulo.X = (Game1.ancho / 2) - rectangulo.Width;
                    }
                    else
                        rectangulo.X += 3;
                }
                // Enemies update after this call in state 1, so a life lost during this frame's
                // enemy updates is only seen here on the next frame.
                if (vidas == 0)
                    estado = 4;



            }


        }

        public class SpriteBala : SpriteBase
        {
            /// <summary>
            /// Shows the bullet and places it at the ship's nose, 10 pixels inside the ship's right
            /// edge and at its vertical middle.
            /// </summary>
            public void disparar(SpriteJugador jugador)
            {

                visible = true;
                sonido.PlayCue("Single_Rifle_shot");
                rectangulo.Y = jugador.rectangulo.Y + (jugador.rectangulo.Height / 2);
                rectangulo.X = (jugador.rectangulo.X + jugador.rectangulo.Width) - 10;
            }

            /// <summary>
            /// Moves the bullet 5 pixels right each frame. Game1.Update calls this on all three
            /// bullets every play frame, visible or not. Once a bullet passes the right edge, it is
            /// hidden and its X is reset to the ship's X. Only a visible bullet counts in collision
            /// tests.
            /// </summary>
            public void mueveBala(SpriteJugador jugador)
            {
                rectangulo.X += 5;
                if (rectangulo.X > Game1.ancho)
                {
                    visible = false;
                    rectangulo.X = jugador.rectangulo.X;
                }

            }
        }

        public class SpriteEnemigo : SpriteBase
        {

            /// <summary>
            /// Takes no parameters, so it overloads rather than overrides the base Update. A
            /// visible enemy moves 2 pixels left per frame, then checks in order: escape past the
            /// left edge (a life lost), a hit from each bullet (10 points each, with the bullet
            /// hidden and returned to the ship), and contact with the ship (a life lost, no
            /// points). Each outcome hides the enemy and parks it at the right edge for reuse.
            /// </summary>
            public void Update()
            {
                if (Visible())
                {

                    rectangulo.X -= 2;
                    if (rectangulo.X < 0)
                    {
                        visible = false;
                        rectangulo.X = Game1.ancho;
                        vidas--;
                    }

                    if (Game1.bala.rectangulo.Intersects(rectangulo) && Game1.bala.Visible())
                    {
                        
                        sonido.PlayCue("Explosion");
                        visible = false;
                        Game1.bala.visible = false;
                        Game1.bala.rectangulo.X = Game1.jugador.rectangulo.X;
                        this.rectangulo.X = Game1.ancho;
                        puntuacion += 10;
                    }

                    if (Game1.bala2.rectangulo.Intersects(rectangulo) && Game1.bala2.Visible())
                    {
                        sonido.PlayCue("Explosion");
                        visible = false;
                        Game1.bala2.visible = false;
                        Game1.bala2.rectangulo.X = Game1.jugador.rectangulo.X;
                        this.rectangulo.X = Game1.ancho;
                        puntuacion += 10;
                    }

                    if (Game1.bala3.rectangulo.Intersects(rectangulo) && Game1.bala3.Visible())
                    {
                        sonido.PlayCue("Explosion");
                        visible = false;
                        Game1.bala3.visible = false;
                        Game1.bala3.rectangulo.X = Game1.jugador.rectangulo.X;
                        this.rectangulo.X = Game1.ancho;
                        puntuacion += 10;
                    }
                    if (Game1.jugador.rectangulo.Intersects(rectangulo))
                    {
                        sonido.PlayCue("Explosion");
                        visible = false;
                        this.rectangulo.X = Game1.ancho;
                        vidas--;

                    }


                }

            }

            /// <summary>
            /// Reactivates a pooled enemy at the right edge, at the given height.
            /// </summary>
            public void generaEnemigos(int posicionY)
            {
                visible = true;
                rectangulo.Y = posicionY;
                rectangulo.X = Game1.ancho;
            }

        }

        Texture2D fondo;
        Texture2D fondomenu;
        public static Texture2D meteoro;
        SpriteFont fuente;
        SpriteFont titulo;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        menuComponent menu_principal;

        /// <summary>
        /// Viewport size captured in Initialize; static so the sprites can size and clamp
        /// themselves against it.
        /// </summary>
        static int ancho;
        static int alto;


        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";


        }


        /// <summary>
        /// The viewport is read before base.Initialize because XNA calls LoadContent from
        /// base.Initialize, and LoadContent sizes the sprites from ancho.
        /// </summary>
        protected override void Initialize()
        {



            ancho = graphics.GraphicsDevice.Viewport.Width;
            alto = graphics.GraphicsDevice.Viewport.Height;

            // Four menu entries are added. The Enter handling in Update compares Element_active
            // against 1 to 4.
            menu_principal = new menuComponent(meteoro, this, 4, Color.Yellow, Color.Red, new Vector2(300, 150), Content.Load<SpriteFont>("fuentes/fuente"), 40);
            menu_principal.AddElement(0, "Nuevo Juego");
            menu_principal.AddElement(1, "Instrucciones");
            menu_principal.AddElement(2, "Creditos");
            menu_principal.AddElement(3, "Salir");

            // Fills the enemy pool with totalEnemigos instances; this count caps how many enemies
            // can be on screen at once.
            for (int i = 0; i < totalEnemigos; i++)
            {
                SpriteEnemigo enemigo = new SpriteEnemigo();
                enemigos.Add(enemigo);
            }
            // On first run, seeds the table with five placeholder names at score 0, so
            // LoadHighScores finds a file and any positive score can enter it.
            if (!File.Exists(HighScoresFilename))
            {
                HighScoreData data = new HighScoreData(5);

                data.PlayerName[0] = "Neil";
                data.Score[0] = 0;

                data.PlayerName[1] = "Shawn";
                data.Score[1] = 0;

                data.PlayerName[2] = "Mark";
                data.Score[2] = 0;

                data.PlayerName[3] = "Cindy";
                data.Score[3] = 0;

                data.PlayerName[4] = "Sam";
                data.Score[4] = 0;

                SaveHighScores(data, HighScoresFilename);
            }


            base.Initialize();
        }


        /// <summary>
        /// Order matters: each sprite's texture is loaded before configRectangulo reads its size.
        /// creaJugador only sets the position, which configRectangulo leaves alone.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);


            foreach (SpriteEnemigo enemigo in enemigos)
            {
                enemigo.cargaTextura(Content.Load<Texture2D>("imagenes/meteoro"));
                enemigo.configRectangulo(0.05f);
            }

            jugador.creaJugador();
            jugador.cargaTextura(Content.Load<Texture2D>("imagenes/jugador"));
            jugador.configRectangulo(0.1f);

            bala.cargaTextura(Content.Load<Texture2D>("imagenes/bala"));
            bala.configRectangulo(0.015f);

            bala2.cargaTextura(Content.Load<Texture2D>("imagenes/bala"));
            bala2.configRectangulo(0.015f);

            bala3.cargaTextura(Content.Load<Texture2D>("imagenes/bala"));
            bala3.configRectangulo(0.015f);

            

            fondo = Content.Load<Texture2D>("imagenes/fondo");

            fuente = Content.Load<SpriteFont>("fuentes/fuente");
            titulo = Content.Load<SpriteFont>("fuentes/fuentetitulo");
         
            fondomenu = Content.Load<Texture2D>("imagenes/fondomenu");
            meteoro = Content.Load<Texture2D>("imagenes/meteoro");

            // The XACT engine, wave bank and sound bank load from file paths under Content. The
            // cue names the sprites play must exist in this sound bank.
            audio = new AudioEngine(@"Content\sonidos\sonidos.xgs");
            onda = new WaveBank(audio, @"Content\sonidos\Wave Bank.xwb");
            sonido = new SoundBank(audio, @"Content\sonidos\Sound Bank.xsb");

            musFondo = Content.Load<Song>("sonidos/cancionFondo");
            
        }


        protected override void UnloadContent()
        {

        }


        protected override void Update(GameTime gameTime)
        {
            teclado = Keyboard.GetState();

            musicadefondo();

            switch (estado)
            {
                case 0:
                    // The menu handles its own navigation keys. Enter is tested against
                    // oldteclado, so one press makes only one selection.
                    menu_principal.Press_keys(Keyboard.GetState());

                    if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldteclado.IsKeyUp(Keys.Enter) && menu_principal.Element_active() == 1)
                        estado = 5;
                    if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldteclado.IsKeyUp(Keys.Enter) && menu_principal.Element_active() == 2)
                        estado = 2;
                    if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldteclado.IsKeyUp(Keys.Enter) && menu_principal.Element_active() == 3)
                        estado = 3;
                    if (Keyboard.GetState().IsKeyDown(Keys.Enter) && oldteclado.IsKeyUp(Keys.Enter) && menu_principal.Element_active() == 4)
                        Exit();
                    break;



                // One play frame: advance the spawn counter, move the ship, spawn enemies, move
                // them and resolve collisions, fire and move bullets, then raise the difficulty.
                case 1:
                    // Re-arms the one-time save for the next game over.
                    puntuacionGuardada = 0;
                    tempEnemigos++;
                    jugador.Update(this);
                    // When the frame counter is a multiple of nivel, the first hidden enemy in the
                    // pool is spawned and the loop stops, so at most one enemy appears per
                    // interval; if every enemy is visible, none spawns. Example: with nivel 100 at
                    // XNA's default 60 updates per second, an enemy spawns every 100 frames, about
                    // 1.7 seconds apart.
                    foreach (SpriteEnemigo enemigo in enemigos)
                    {
                        if (tempEnemigos % nivel == 0)
                        {
                            if (enemigo.Visible() == false)
                            {
                                Random random = new Random();
                                // Spawn height is between 0 and 369 pixels.
                                int posicionY = random.Next(0, 370);
                                enemigo.generaEnemigos(posicionY);
                                break;
                            }
                        }
                    }

                    foreach (SpriteEnemigo enemigo in enemigos)
                    {
                        enemigo.Update();
                    }

                    // A fresh Space press fires the first idle bullet of the three. With all three
                    // in flight, the press is ignored.
                    if (teclado.IsKeyDown(Keys.Space) && oldteclado.IsKeyUp(Keys.Space))
                    {
                        if (!bala.Visible())
                            bala.disparar(jugador);
                        else if (!bala2.Visible())
                            bala2.disparar(jugador);
                        else if (!bala3.Visible())
                            bala3.disparar(jugador);
                    }
                    bala.mueveBala(jugador);
                    bala2.mueveBala(jugador);
                    bala3.mueveBala(jugador);

                    // The score changes in steps of 10 and is compared by equality here. Reaching
                    // 100, 250 or 500 shortens the spawn interval to 80, 65 or 40 frames, and
                    // nivel keeps that value until the next threshold.
                    if (puntuacion == 100)
                        nivel = 80;
                    if (puntuacion == 250)
                        nivel = 65;
                    if (puntuacion == 500)
                        nivel = 40;

                    // Escape returns to the menu without resetting lives, score or enemies.
                    if (teclado.IsKeyDown(Keys.Escape))
                        estado = 0;
                    break;

                case 2:
                    if (teclado.IsKeyDown(Keys.Escape))
                        estado = 0;
                    break;
                case 3:
                    if (teclado.IsKeyDown(Keys.Escape))
                        estado = 0;
                    break;
                // Game over: on the first frame only, restores lives to 3 and saves the score.
                // Only Escape leaves this screen, and it does so by closing the game.
                case 4:
                    if (puntuacionGuardada == 0)
                    {
                        vidas = 3;
                        SaveHighScore();
                    }
                    puntuacionGuardada = 1;
                    if (teclado.IsKeyDown(Keys.Escape))
                        Exit();
                    break;
                // Name entry. Ctrl starts play, but the rest of this case still runs this frame;
                // both Ctrl keys map to no character.
                case 5:
                    if (teclado.IsKeyDown(Keys.LeftControl) || teclado.IsKeyDown(Keys.RightControl))
                        estado = 1;
                    teclasPulsadas = teclado.GetPressedKeys();
                    // A key counts as new only if it was not in last frame's pressed list, so
                    // holding a key types it once.
                    for (int i = 0; i < teclasPulsadas.Length; i++)
                    {
                        Boolean salida = false;
                        for (int j = 0; j < oldteclasPulsadas.Length; j++)
                        {
                            if (teclasPulsadas[i] == oldteclasPulsadas[j])
                                salida = true;
                        }
                        if (salida != true)
                        {
                            // Backspace removes the last character when it has just been pressed;
                            // an empty name is left as it is.
                            if ((teclado.IsKeyDown(Keys.Back) && oldteclado.IsKeyUp(Keys.Back)))//Para que retroceda un espacio
                            {
                                if (NombreJugador.Length > 0)
                                    NombreJugador = NombreJugador.Remove(NombreJugador.Length - 1);
                            }
                            else
                            {
                                String caracter = "";
                                switch (teclasPulsadas[i])
                                {
                                    case Keys.Space:
                                        caracter = " ";
                                        break;
                                    case Keys.Enter:
                                        caracter = "";
                                        break;
                                    case Keys.LeftControl:
                                        caracter = "";
                                        break;
                                    case Keys.RightControl:
                                        caracter = "";
                                        break;
                                    default:
                                        // Other keys append their enum name: a letter key gives
                                        // one character such as A, while the digit 5 key gives D5.
                                        caracter = teclasPulsadas[i].ToString();
                                        break;

                                }
                                NombreJugador += caracter;
                            }
                        }
                    }
                    // The list is stored only in this state, so it carries over to the next visit
                    // to name entry.
                    oldteclasPulsadas = teclasPulsadas;
                    break;

            }
            oldteclado = teclado;
            base.Update(gameTime);
        }


        /// <summary>
        /// Draws the screen for the current estado inside a single SpriteBatch Begin/End pair.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);


            spriteBatch.Begin();
            switch (estado)
            {
                case 0:
                    spriteBatch.Draw(fondomenu, new Rectangle(0, 0, ancho, alto), Color.White);
                    crear3D(titulo, "SPACE ADVENTURE", PosicionTitulo, ColorTitulo);
                    menu_principal.Draw(spriteBatch);


                    break;
                case 1:
                    spriteBatch.Draw(fondo, new Rectangle(0, 0, ancho, alto), Color.White);
                    jugador.Dibujar(spriteBatch);
                    if (bala.Visible())
                        bala.Dibujar(spriteBatch);
                    if (bala2.Visible())
                        bala2.Dibujar(spriteBatch);
                    if (bala3.Visible())
                        bala3.Dibujar(spriteBatch);
                    foreach (SpriteEnemigo enemigo in enemigos)
                    {
                        if (enemigo.Visible())
                            enemigo.Dibujar(spriteBatch);
                    }


                    // Copies the icon rectangle so the field keeps the first position. The step
                    // grows by one for each icon, so with three lives the icons sit at X 80, 110
                    // and 141.
                    Rectangle auxiconovida = reciconovida;

                    crear3D(fuente, "Vidas: ", new Vector2(15, 5), Color.White);
                    for (int i = 0; i < vidas; i++)
                    {
                        spriteBatch.Draw(jugador.textura, auxiconovida, Color.White);
                        auxiconovida.X += (i + 30);
                    }
                    crear3D(fuente, "Puntos: " + puntuacion.ToString(), new Vector2((ancho / 2) - 75, 5), Color.White);
                    imprimeNivel();

                    break;

                case 2:
                    spriteBatch.Draw(fondomenu, new Rectangle(0, 0, ancho, alto), Color.White);
                    crear3D(titulo, "SPACE ADVENTURE", PosicionTitulo, ColorTitulo);
                    int alturaTexto = 150;
                    for (int i = 0; i < instrucciones.Length; i++)
                    {
                        spriteBatch.DrawString(fuente, instrucciones[i], new Vector2(10, alturaTexto), Color.Yellow);
                        alturaTexto += 30;
                    }
                    break;

                case 3:
                    spriteBatch.Draw(fondomenu, new Rectangle(0, 0, ancho, alto), Color.White);
                    crear3D(titulo, "SPACE ADVENTURE", PosicionTitulo, ColorTitulo);
                    alturaTexto = 150;
                    for (int i = 0; i < creditos.Length; i++)
                    {
                        spriteBatch.DrawString(fuente, creditos[i], new Vector2(10, alturaTexto), Color.White);
                        alturaTexto += 30;
                    }
                    break;
                case 4:
                    spriteBatch.Draw(fondomenu, new Rectangle(0, 0, ancho, alto), Color.White);
                    spriteBatch.DrawString(titulo, "SPACE ADVENTURE", PosicionTitulo, Color.Red);
                    spriteBatch.DrawString(titulo, "GAME OVER", new Vector2(230, 80), Color.Red);
                    spriteBatch.DrawString(fuente, "Pulse ESC para salir", new Vector2(2, 450), Color.Red);

                    // Reads the table from disk on every game-over frame. The save made in Update
                    // on the first game-over frame runs before this Draw, so the new score
                    // appears. Only entries above 0 are listed, each 20 pixels lower than the
                    // last, starting 40 pixels below the header.
                    HighScoreData data = LoadHighScores(HighScoresFilename);
                    Vector2 posicion = posPuntuaciones;
                    crear3D(fuente, "MEJORES PUNTUACIONES", posicion, Color.Red);
                    posicion.Y += 20;
                    for (int i = 0; i < data.Count; i++)
                    {
                        if (data.Score[i] > 0)
                        {
                            posicion.Y += 20;
                            crear3D(fuente, data.PlayerName[i] + "  >>>  " + data.Score[i].ToString(), posicion, Color.Yellow);
                            
                        }
                    }
                    posicion = posPuntuaciones;
                    break;

                    
                case 5:
                    // Draws the intro lines from Y 130 in 30-pixel steps, with the name being
                    // typed shown in yellow below them.
                    spriteBatch.Draw(fondomenu, new Rectangle(0, 0, ancho, alto), Color.White);
                    spriteBatch.DrawString(titulo, "SPACE ADVENTURE", PosicionTitulo, Color.Red);
                    int alturaTexto2 = 130;
                    for (int i = 0; i < intro.Length; i++)
                    {
                        crear3D(fuente, intro[i], new Vector2(150, alturaTexto2), Color.White);
                        alturaTexto2 += 30;
                    }
                    crear3D(fuente, NombreJugador, new Vector2(240, 280), Color.Yellow);
                    spriteBatch.DrawString(fuente, "Pulse CTRL para validar", new Vector2(2, 450), Color.Red);
                    break;
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Fakes depth by drawing six copies in a fixed reddish grey, each one pixel further up and
        /// left, then the text in the given colour on top at the last offset. Example: position
        /// (100, 10) puts the copies at (99, 9) through (94, 4) and the final text at (94, 4), so
        /// the visible text sits 6 pixels up and left of the requested point. The copies keep the
        /// alpha of the given colour.
        /// </summary>
        public void crear3D(SpriteFont fuente, String texto, Vector2 posicion, Color color)
        {
            Color copiaColor = color;
            for (int i = 0; i < 6; i++)
            {
                posicion.X -= 1;
                posicion.Y -= 1;
                copiaColor.R = 160;
                copiaColor.G = 90;
                copiaColor.B = 90;
                spriteBatch.DrawString(fuente, texto, posicion, copiaColor);
            }
            spriteBatch.DrawString(fuente, texto, posicion, color);
        }

        /// <summary>
        /// Maps the spawn interval set in Update to a level label; any other value of nivel draws
        /// nothing.
        /// </summary>
        public void imprimeNivel()
        {
            if (nivel == 100)
                crear3D(fuente, "Nivel 1", nivPos, Color.White);
            if (nivel == 80)
                crear3D(fuente, "Nivel 2", nivPos, Color.White);
            if (nivel == 65)
                crear3D(fuente, "Nivel 3", nivPos, Color.White);
            if (nivel == 40)
                crear3D(fuente, "Nivel Max", nivPos, Color.White);

        }
        /// <summary>
        /// Called on every Update. Outside the menu, the song starts whenever the media player is
        /// stopped, so it replays after it ends; in the menu, it is stopped every frame.
        /// </summary>
        public void musicadefondo()
        {
            if (MediaPlayer.State == MediaState.Stopped && estado != 0)
            {
                MediaPlayer.Play(musFondo);
            }
            if (estado == 0)
                MediaPlayer.Stop();
        }
    }
}
