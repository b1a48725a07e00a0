/*
 * Draws the credits page as a block of centered lines that scroll upward at 50 pixels per second
 * while the credits screen is active, restarting after 2500 pixels. Every element is placed
 * relative to position, so moving position shifts the whole page together with its back button.
 * The back button switches the main menu to the options screen. Draw moves the button and then
 * restarts the shared sprite batch in deferred alpha-blend mode, because Button.Draw leaves it in
 * additive immediate mode.
 */
namespace ColorAssembler
{
    #region using statements

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    #endregion

    /// <summary>
    /// Credits menu
    /// </summary>
    internal class Credits
    {
        #region Fields

        /// <summary>
        /// Public origin of the page; every drawn element is an offset from it.
        /// </summary>
        public Vector2 position;

        private SpriteFont font;
        private SpriteFont fontBig;
        private Sprite logo;

        /// <summary>
        /// Built at position, but Draw repositions it every frame.
        /// </summary>
        private Button back;
        /// <summary>
        /// Pixels already scrolled, subtracted from each line's vertical offset.
        /// </summary>
        private float scroll;
        #endregion

        #region Initialization

        /// <summary>
        /// Initialize credits menu
        /// </summary>
        public Credits()
        {
            this.position = new Vector2(-1920, 1080);
            this.back = new Button(new Rectangle(630, 0, 200, 200), this.position, 700, new Color(77 / 255f, 213 / 255f, 17 / 255f));

            this.font = GameServices.content.Load<SpriteFont>("Info");
            this.fontBig = GameServices.content.Load<SpriteFont>("InfoBig");
            this.logo = new Sprite(GameInterface.content);
            this.logo.ChangeContent("Logo");
        }
        #endregion

        #region Update and draw

        /// <summary>
        /// Update credits
        /// </summary>
        public void Update()
        {
            // A completed click only switches the menu screen; scroll is left untouched.
            if (this.back.Update())
            {
                GameInterface.mainMenu.screen = MainMenu.mode.OPTIONS;
            }

            // Scrolling advances only while the credits screen is shown, so leaving and returning
            // resumes where it stopped.
            if (GameInterface.mainMenu.screen == MainMenu.mode.CREDITS)
            {
                this.scroll += (float)GameServices.time.ElapsedGameTime.TotalSeconds * 50f;
            }

            // Wrapping at 2500 pixels gives a 50-second loop at 50 pixels per second.
            if (this.scroll > 2500)
            {
                this.scroll = 0;
            }
        }

        /// <summary>
        /// Draw credits
        /// </summary>
        public void Draw()
        {
            // The x offset scales with the aspect ratio, keeping the button near the right edge on
            // wider screens.
            this.back.position = this.position + new Vector2(1770 * GameServices.aspectRatio, 250);
            this.back.Draw();

            GameServices.spriteBatch.End();
            // Deferred mode draws sprites in call order, so later strings and the logo layer over
            // earlier ones.
            GameServices.spriteBatch.Begin(
                SpriteSortMode.Deferred,
                BlendState.AlphaBlend,
                SamplerState.LinearClamp,
                DepthStencilState.Default,
                RasterizerState.CullCounterClockwise,
                null,
                Matrix.CreateScale(GameInterface.resolutionScale));

            // The logo sits 100 pixels below the first caption and is drawn after it.
            this.logo.Position = this.position + new Vector2(960 * GameServices.aspectRatio, 1180 - this.scroll);

            string text = "Created by";
            // Each line is centered at 960 × aspectRatio minus half its measured width. Its
            // vertical offset is a fixed value minus scroll.
            GameServices.spriteBatch.DrawString(this.font, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.font.MeasureString(text).X / 2), 1080 - this.scroll), new Color(255, 255, 255));

            this.logo.Draw();

            text = "Design, programming, art";
            GameServices.spriteBatch.DrawString(this.font, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.font.MeasureString(text).X / 2), 1330 - this.scroll), new Color(255, 255, 255));

            text = "Hana Kovar";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1370 - this.scroll), new Color(255, 255, 255));

            text = "Music, sound";
            GameServices.spriteBatch.DrawString(this.font, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.font.MeasureString(text).X / 2), 1530 - this.scroll), new Color(255, 255, 255));

            text = "Oskar Brandt";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1570 - this.scroll), new Color(255, 255, 255));

            // Counts the name rows, which sit 50 pixels apart, starting 50 pixels below the
            // section caption at 1730.
            int i = 1;

            text = "Testing & feedback";
            GameServices.spriteBatch.DrawString(this.font, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.font.MeasureString(text).X / 2), 1730 - this.scroll), new Color(255, 255, 255));

            text = "Eva Marek";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Tobias Keller";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Lena Vogt";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Filip Dvorsky";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Irena Holub";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Klara Sedlak";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Pavel Urban";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "David Moravec";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Ondra Kral N.";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Zuzana Polak";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            text = "Viktor Stransky";
            GameServices.spriteBatch.DrawString(this.fontBig, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.fontBig.MeasureString(text).X / 2), 1730 + (i * 50) - this.scroll), new Color(255, 255, 255));
            i++;

            // After the last name, i is 12, so this line lands at 1880 + 600 = 2480 minus scroll.
            // Just before scroll wraps at 2500, it sits 20 pixels above position.Y.
            text = "www.game-studio.example";
            GameServices.spriteBatch.DrawString(this.font, text, this.position + new Vector2((960 * GameServices.aspectRatio) - (this.font.MeasureString(text).X / 2), 1880 + (i * 50) - this.scroll), new Color(255, 255, 255));
        }
        #endregion
    }
}
