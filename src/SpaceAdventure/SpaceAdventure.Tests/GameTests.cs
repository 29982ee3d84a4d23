/*
 * Drives the real Game1 frame by frame and checks its private fields through reflection. The
 * keyboard is faked by editing the list that MonoGame's Keyboard reads, and the frames are stepped
 * with RunOneFrame. The constructor resets the static fields, the working directory and the keys
 * before each test. Hold and Press turn each key into a press followed by a release frame, so
 * Game1 sees a new key edge every time. The tests then compare the "estado" number, the score, the
 * lives and the saved high-score table against the expected values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace SpaceAdventure.Tests
{
    // Runs the real Game1 with its built content and sound banks, one frame at a time, keys pressed through
    // MonoGame's keyboard state. Game1 keeps its state in static fields: one Game1 at a time, reset here.
    public class GameTests : IDisposable
    {
        /// <summary>
        /// Static and instance, public and non-public: one set of flags finds Game1's fields and
        /// Keyboard's private static _keys alike.
        /// </summary>
        const BindingFlags Campos = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        readonly Game1 game;
        readonly List<Keys> teclas;
        bool salio;

        public GameTests()
        {
            // A fresh empty directory per test, so highscores.xml starts absent and one test's
            // saved table never leaks into another.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            // game is still null here; FieldInfo.SetValue ignores the target for static fields, so
            // this reset works before any Game1 exists.
            foreach (var (campo, valor) in new[] { ("estado", 0), ("vidas", 3), ("puntuacion", 0), ("nivel", 100) })
                Set(campo, valor);
            // Unfixed time step, so each RunOneFrame steps the game without pacing to a target
            // frame time.
            game = new Game1 { IsFixedTimeStep = false };
            // Records exit so the Salir and game-over tests can assert the game ended.
            game.Exiting += (s, e) => salio = true;
            // MonoGame's Keyboard.GetState reports the keys in this static list; adding and
            // removing entries simulates pressing and releasing.
            teclas = (List<Keys>)typeof(Keyboard).GetField("_keys", Campos).GetValue(null);
            // The list is static, so keys left by an earlier test would otherwise still read as
            // held.
            teclas.Clear();
            // Every missile starts hidden, so the three-missile check counts only this test's
            // shots.
            foreach (var bala in Balas)
                bala.visible = false;
            // One frame runs before any test acts; the start test reads the high-score file right
            // after this.
            Frames(1);
        }

        public void Dispose() => game.Dispose();

        object Get(string campo) => typeof(Game1).GetField(campo, Campos).GetValue(game);
        void Set(string campo, object valor) => typeof(Game1).GetField(campo, Campos).SetValue(game, valor);
        Game1.SpriteBase Sprite(string campo) => (Game1.SpriteBase)Get(campo);
        /// <summary>
        /// Built anew on each access, so it always reflects the current field values.
        /// </summary>
        Game1.SpriteBase[] Balas => new[] { Sprite("bala"), Sprite("bala2"), Sprite("bala3") };
        /// <summary>
        /// Copies the current ArrayList contents; indexes 0 and 1 are the sprites the tests
        /// reposition.
        /// </summary>
        Game1.SpriteEnemigo[] Enemigos => ((ArrayList)Get("enemigos")).Cast<Game1.SpriteEnemigo>().ToArray();

        void Frames(int n)
        {
            for (int f = 0; f < n; f++)
                game.RunOneFrame();
        }

        /// <summary>
        /// The trailing release frame is what lets the next Hold of the same key register as a new
        /// press in edge-checking code such as the menu's.
        /// </summary>
        void Hold(Keys tecla, int frames)
        {
            teclas.Add(tecla);
            Frames(frames);
            teclas.Remove(tecla);
            Frames(1);
        }

        /// <summary>
        /// Each key costs two frames: one down, one up.
        /// </summary>
        void Press(params Keys[] pulsadas)
        {
            foreach (var tecla in pulsadas)
                Hold(tecla, 1);
        }

        /// <summary>
        /// Enter on the first menu item opens the name prompt (estado 5), and Control starts play
        /// (estado 1).
        /// </summary>
        void StartPlay()
        {
            Press(Keys.Enter, Keys.LeftControl);
            Assert.Equal(1, Get("estado"));
        }

        // A meteor put just before the left edge: it gets past on the next frames.
        void MeteorPastEdge()
        {
            var meteoro = Enemigos[0];
            meteoro.generaEnemigos(100);
            meteoro.rectangulo.X = 1;
            Frames(3);
        }

        /// <summary>
        /// Reads from the current directory, which is the test's temp directory.
        /// </summary>
        static Game1.HighScoreData Table() => Game1.LoadHighScores("highscores.xml");

        [Fact]
        public void Start_ShowsMenuAndWritesDefaultHighScores()
        {
            Assert.Equal(0, Get("estado"));
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.Equal(new[] { "Neil", "Shawn", "Mark", "Cindy", "Sam" }, Table().PlayerName);
            Assert.Equal(new int[5], Table().Score);
        }

        [Fact]
        public void Menu_OpensInstructionsAndCreditsEscapeReturns()
        {
            // Five frames held still move one item, since the menu counts only the first frame:
            // item 1 to 2, and Enter gives estado 2.
            Hold(Keys.Down, 5);
            Press(Keys.Enter);
            Assert.Equal(2, Get("estado"));
            Press(Keys.Escape);
            Assert.Equal(0, Get("estado"));
            // The menu keeps its position after Escape, so Down moves from item 2 to item 3 and
            // gives estado 3; Up then returns to item 2.
            Press(Keys.Down, Keys.Enter);
            Assert.Equal(3, Get("estado"));
            Press(Keys.Escape, Keys.Up, Keys.Enter);
            Assert.Equal(2, Get("estado"));
        }

        [Fact]
        public void Menu_SalirEndsTheGame()
        {
            // Three single steps reach the fourth item; the two extra frames let the Exiting event
            // fire.
            Press(Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
            Frames(2);
            Assert.True(salio);
        }

        [Fact]
        public void NamePrompt_PlaysSongTypesBackspacesAndControlStartsPlay()
        {
            Press(Keys.Enter);
            Assert.Equal(5, Get("estado"));
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // Back removes the B, leaving "AC".
            Press(Keys.A, Keys.B, Keys.Back, Keys.C);
            Assert.Equal("AC", Get("NombreJugador"));
            Press(Keys.RightControl);
            Assert.Equal(1, Get("estado"));
        }

        [Fact]
        public void Play_ShipMovesWithinBoundsFiresThreeMissilesScoresAndLosesLives()
        {
            StartPlay();
            Set("nivel", int.MaxValue); // no random meteors: the test places its own
            foreach (var enemigo in Enemigos)
                enemigo.visible = false;
            var jugador = Sprite("jugador");
            // Holding well past the distance needed shows the clamps: top at Y 20, left at 0,
            // right at 400 minus the width, bottom at 480 minus the height.
            Hold(Keys.Up, 100);
            Assert.Equal(20, jugador.rectangulo.Y);
            Hold(Keys.Left, 20);
            Assert.Equal(0, jugador.rectangulo.X);
            Hold(Keys.Right, 150);
            Assert.Equal(400 - jugador.rectangulo.Width, jugador.rectangulo.X);
            Hold(Keys.Down, 160);
            Assert.Equal(480 - jugador.rectangulo.Height, jugador.rectangulo.Y);

            Press(Keys.Space, Keys.Space, Keys.Space, Keys.Space);
            Assert.All(Balas, bala => Assert.True(bala.visible));
            // Four shots with three missiles: the fourth must not restart the first, which is
            // still ahead of the third.
            Assert.True(Balas[0].rectangulo.X > Balas[2].rectangulo.X, "a fourth shot fired the first missile again");

            Frames(100);
            // The meteor is generated at the ship's own Y, so the next shot can hit it; 80 frames
            // later the score is 10.
            Enemigos[0].generaEnemigos(jugador.rectangulo.Y);
            Press(Keys.Space);
            Frames(80);
            Assert.Equal(10, Get("puntuacion"));

            // An escaped meteor costs one life (3 to 2), and a meteor one pixel right of the ship
            // costs another within two frames (2 to 1).
            MeteorPastEdge();
            Assert.Equal(2, Get("vidas"));
            Enemigos[1].generaEnemigos(jugador.rectangulo.Y);
            Enemigos[1].rectangulo.X = jugador.rectangulo.Right + 1;
            Frames(2);
            Assert.Equal(1, Get("vidas"));
        }

        [Fact]
        public void Play_LevelChangesAt100_250_500Points()
        {
            StartPlay();
            // Setting the score and running one frame must move nivel to 80, 65 and then 40.
            foreach (var (puntos, nivel) in new[] { (100, 80), (250, 65), (500, 40) })
            {
                Set("puntuacion", puntos);
                Frames(1);
                Assert.Equal(nivel, Get("nivel"));
            }
        }

        [Theory]
        [InlineData(35, new[] { "J0", "J1", "ANONIMO", "J2", "J3" }, new[] { 50, 40, 35, 30, 20 })]
        [InlineData(5, new[] { "J0", "J1", "J2", "J3", "J4" }, new[] { 50, 40, 30, 20, 10 })]
        public void GameOver_SavesScoreInPlaceAndEscapeEnds(int puntuacion, string[] nombres, int[] puntos)
        {
            // The seeded table scores 50, 40, 30, 20, 10; 35 lands third under ANONIMO, since no
            // name was typed, and drops J4, while 5 ranks nowhere and leaves the table unchanged.
            var tabla = new Game1.HighScoreData(5);
            for (int n = 0; n < 5; n++)
            {
                tabla.PlayerName[n] = "J" + n;
                tabla.Score[n] = 50 - 10 * n;
            }
            Game1.SaveHighScores(tabla, "highscores.xml");
            StartPlay();
            Set("puntuacion", puntuacion);
            // With one life left, the escaping meteor ends the game (estado 4) and saves the
            // score.
            Set("vidas", 1);
            MeteorPastEdge();
            Assert.Equal(4, Get("estado"));
            Assert.Equal(nombres, Table().PlayerName);
            Assert.Equal(puntos, Table().Score);
            Press(Keys.Escape);
            Frames(2);
            Assert.True(salio);
        }
    }
}
