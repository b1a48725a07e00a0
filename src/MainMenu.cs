/*
 * Runs the title-menu state machine. Each frame, only the active screen's object is updated, while
 * every panel's position eases toward a target set by the current mode. This lays the screens out
 * on a 1920×1080 grid: level select to the right, exit to the left, options below, credits
 * below-left. The main buttons' offset also drives parallax for the scrolling background layers.
 * Draw renders all panels in one additive batch, switching the glareColor texture parameters
 * between an upper and a lower background pair, then draws a fade-in overlay on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ColorAssembler
{
    class MainMenu
    {
        /// <summary>
        /// LEVELS and LEVELS2 both drive levelSelect and differ only by a 1080 vertical shift that
        /// brings its lower rows into view.
        /// </summary>
        public enum mode { MAIN, LEVELS, LEVELS2, OPTIONS, EXIT, CREDITS };
        public mode screen;

        Button playButton;
        Button optionsButton;
        Button exitButton;

        public LevelSelect levelSelect;
        public Exit exit;
        public Options options;
        public Credits credits;

        /// <summary>
        /// Offset of the main-menu buttons; its negation also drives the background parallax.
        /// </summary>
        Vector2 position;

        public Texture2D background;
        public Texture2D background2;

        public Texture2D background3;
        public Texture2D background4;

        public Vector2 backgroundPosition;
        public Vector2 background2Position;
        /// <summary>
        /// Computed in Update and copied into the public background position fields during Draw.
        /// </summary>
        Vector2 backgroundAuxPosition1;
        Vector2 backgroundAuxPosition2;
        Vector2 backgroundAuxPosition3;
        Vector2 backgroundAuxPosition4;

        /// <summary>
        /// timer counts milliseconds since construction and scrolls the backgrounds. fadeOpacity
        /// starts at 1 and drops by 1 per second; Color clamps it at 0 once it goes negative.
        /// </summary>
        float timer;
        float fadeOpacity;

        Sprite fadeScreen;

        public MainMenu()
        {
            screen = mode.MAIN;
            playButton = new Button(new Rectangle(420, 0, 200, 200), new Vector2(1260, 600), 700, new Color(111,183,255));
            optionsButton = new Button(new Rectangle(210, 0, 200, 200), new Vector2(960, 600), 700, new Color(77,213,17));
            exitButton = new Button(new Rectangle(0, 0, 200, 200), new Vector2(660, 600), 700, new Color(255,77,0));
            levelSelect = new LevelSelect();
            exit = new Exit();
            options = new Options();
            credits = new Credits();

            position = new Vector2(0, 0);
            
            background = GameInterface.content.Load<Texture2D>("Background1");
            background2 = GameInterface.content.Load<Texture2D>("Background4");

            background3 = GameInterface.content.Load<Texture2D>("Background2");
            background4 = GameInterface.content.Load<Texture2D>("Background4");

            

            fadeScreen = new Sprite(GameInterface.content);
            fadeScreen.ChangeContent("Fade");
            fadeScreen.Position = new Vector2(960, 540);
            fadeOpacity = 1;
        }

        /// <summary>
        /// Rebuilds the level buttons so their colours and links reflect current progress, and
        /// replays the fade-in.
        /// </summary>
        public void Refresh()
        {
            levelSelect.CreateLevelButtons();
            fadeOpacity = 1;
        }

        public void Update()
        {
            switch (screen)
            {
                case mode.MAIN:
                    // These are separate ifs, not else-ifs, so if several buttons fire in one
                    // frame the last assignment wins.
                    if (playButton.Update())
                        screen = mode.LEVELS;

                    if (optionsButton.Update())
                        screen = mode.OPTIONS;

                    if (exitButton.Update())
                        screen = mode.EXIT;

                    // Each panel moves 3 × dt of its remaining distance per frame, an exponential
                    // ease. At 60 fps that is 5%, so a panel 1920 px away first moves 96 px.
                    position += (new Vector2(0, 0) - position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    levelSelect.position += (new Vector2(1920, 0) - levelSelect.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

                    exit.position += (new Vector2(-1920, 0) - exit.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    options.position += (new Vector2(0, 1080) - options.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    credits.position += (new Vector2(-1920, 1080) - credits.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    break;

                case mode.LEVELS:
                    levelSelect.Update();

                    // LEVELS shifts the whole grid left by one screen so that level select sits at
                    // the origin.
                    position += (new Vector2(-1920, 0) - position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    levelSelect.position += (new Vector2(0, 0) - levelSelect.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

                    exit.position += (new Vector2(-3860, 0) - exit.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    options.position += (new Vector2(-1920, 1080) - options.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    credits.position += (new Vector2(-3860, 1080) - credits.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    break;

                case mode.LEVELS2:
                    levelSelect.Update();

                    // LEVELS2 also shifts up 1080, showing the buttons LevelSelect.Draw(false)
                    // places below the first screen.
                    position += (new Vector2(-1920, -1080) - position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    levelSelect.position += (new Vector2(0, -1080) - levelSelect.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

                    exit.position += (new Vector2(-3860, -1080) - exit.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    options.position += (new Vector2(-1920, 0) - options.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    credits.position += (new Vector2(-3860, 0) - credits.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    break;

                case mode.EXIT:
                    exit.Update();

                    // EXIT shifts everything right so the exit panel sits at the origin.
                    position += (new Vector2(1920, 0) - position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    levelSelect.position += (new Vector2(3860, 0) - levelSelect.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

                    exit.position += (new Vector2(0, 0) - exit.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    options.position += (new Vector2(1920, 1080) - options.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    credits.position += (new Vector2(0, 1080) - credits.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    break;

                case mode.OPTIONS:
                    options.Update();

                    // OPTIONS shifts up one screen so options sits at the origin, with credits to
                    // its left.
                    position += (new Vector2(0, -1080) - position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    levelSelect.position += (new Vector2(1920, -1080) - levelSelect.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

                    exit.position += (new Vector2(-1920, -1080) - exit.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    options.position += (new Vector2(0,0) - options.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    credits.position += (new Vector2(-1920, 0) - credits.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    break;

                case mode.CREDITS:
                    credits.Update();

                    // CREDITS brings credits to the origin, with options to its right and exit
                    // above.
                    position += (new Vector2(1920, -1080) - position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    levelSelect.position += (new Vector2(3860, -1080) - levelSelect.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

                    exit.position += (new Vector2(0, -1080) - exit.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    options.position += (new Vector2(1920, 0) - options.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    credits.position += (new Vector2(0, 0) - credits.position) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
                    break;
            }

            timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
            fadeOpacity -= (float)GameServices.time.ElapsedGameTime.TotalSeconds;

            // Background layers move at 0.9 of the menu offset in the opposite direction and also
            // drift: timer × 0.002 is 2 px per second rightward, 1920 − timer × 0.003 is 3 px per
            // second leftward. Layers 3 and 4 sit 200 px lower.
            backgroundAuxPosition1 = -position * 0.9f + new Vector2(timer * 0.002f + 200, 0);
            backgroundAuxPosition2 = -position * 0.9f + new Vector2(1920 - timer * 0.003f,0);

            backgroundAuxPosition3 = -position * 0.9f + new Vector2(timer * 0.002f + 200, 200);
            backgroundAuxPosition4 = -position * 0.9f + new Vector2(1920 - timer * 0.003f, 200);
        }

        public void Draw()
        {
            // The order of the parameter swaps matters: panels drawn before the swap at 322 use
            // the first background pair, and panels drawn after it use the second.
            GameInterface.glareColor.Parameters["tint"].SetValue(background);
            GameInterface.glareColor.Parameters["tint2"].SetValue(background2);

            // Set before each pass so drawing code reading these public fields sees the positions
            // for that pass.
            backgroundPosition = backgroundAuxPosition1;
            background2Position = backgroundAuxPosition2;

            // Positions are rebuilt each frame from the sliding offset; only x is scaled by
            // aspectRatio.
            playButton.position = position + new Vector2(1260 * GameServices.aspectRatio, 600);
            optionsButton.position = position + new Vector2(960 * GameServices.aspectRatio, 600);
            exitButton.position = position + new Vector2(660 * GameServices.aspectRatio, 600);


            // Immediate mode applies each draw as it is issued, which lets the mid-batch parameter
            // changes below take effect.
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
            
            playButton.Draw();
            optionsButton.Draw();
            exitButton.Draw();

            // The upper pass draws level buttons 0–41 and the back arrow, and leaves the batch in
            // this same additive state.
            levelSelect.Draw(true);

            exit.Draw();
            GameInterface.glareColor.Parameters["tint"].SetValue(background3);
            GameInterface.glareColor.Parameters["tint2"].SetValue(background4);

            backgroundPosition = backgroundAuxPosition3;
            background2Position = backgroundAuxPosition4;

            levelSelect.Draw(false);
            options.Draw();

            // Credits are drawn only when credits or its neighbour, options, is the active screen.
            if (screen == mode.CREDITS || screen == mode.OPTIONS)
                credits.Draw();

            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
            // Drawn last with alpha blending so it covers every panel; the batch is then reopened
            // in additive mode for the caller.
            fadeScreen.Draw(new Color(fadeOpacity, fadeOpacity, fadeOpacity, fadeOpacity));

            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));

            
        }
    }
}
