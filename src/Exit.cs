/*
 * Shows the exit screen with two buttons: back returns the main menu to its main screen, and exit
 * closes the game. Both buttons are updated every frame and placed relative to position.
 */
namespace ColorAssembler
{
    #region using statements

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// Exit menu
    /// </summary>
    internal class Exit
    {
        #region Fields

        private Button exit;
        private Button back;

        public Vector2 position;
        #endregion

        #region Initialization

        /// <summary>
        /// Initialize exit menu
        /// </summary>
        public Exit()
        {
            this.position = new Vector2(-1920, 0);

            // These starting offsets are unscaled; Draw replaces them every frame.
            this.back = new Button(new Rectangle(630, 0, 200, 200), this.position + new Vector2(1160, 600), 700, new Color(77 / 255f, 213 / 255f, 17 / 255f));
            this.exit = new Button(new Rectangle(0, 0, 200, 200), this.position + new Vector2(760, 600), 700, new Color(255 / 255f, 77f / 255f, 0));
        }
        #endregion

        #region Update and draw

        /// <summary>
        /// Update exit menu
        /// </summary>
        public void Update()
        {
            if (this.back.Update())
            {
                GameInterface.mainMenu.screen = MainMenu.mode.MAIN;
            }

            if (this.exit.Update())
            {
                // Ends the game loop through the shared game instance.
                GameInterface.game.Exit();
            }
        }

        /// <summary>
        /// Draw exit menu
        /// </summary>
        public void Draw()
        {
            // x offsets scale with the aspect ratio, so the pair stays proportionally spaced on
            // wider screens.
            this.back.position = this.position + new Vector2(1160 * GameServices.aspectRatio, 600);
            this.exit.position = this.position + new Vector2(760 * GameServices.aspectRatio, 600);

            this.back.Draw();
            this.exit.Draw();
        }
        #endregion
    }
}
