/*
 * Keeps the previous and current snapshots of mouse and keyboard so callers can detect
 * single-frame press and release edges. Init fills both snapshots before first use, and Update
 * must run once per frame before any query so the two snapshots come from consecutive frames.
 * Every edge query also requires the game window to be active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    static class MouseController
    {
        static MouseState oldMouse;
        static MouseState currentMouse;

        static KeyboardState oldKeyboard;
        static KeyboardState currentKeyboard;

        public static Vector2 MousePosition
        {
            // Divides by resolutionScale to map window pixels into the virtual space that the
            // sprite batches scale with Matrix.CreateScale; for example, at scale 0.5 a cursor at
            // x 960 reads as 1920.
            get { return new Vector2(currentMouse.X / GameInterface.resolutionScale, currentMouse.Y / GameInterface.resolutionScale); }
        }

        public static void Init()
        {
            oldMouse = Mouse.GetState();
            currentMouse = Mouse.GetState();
            oldKeyboard = Keyboard.GetState();
            currentKeyboard = Keyboard.GetState();
        }

        public static void Update()
        {
            // The current state must be copied to old before polling; reversing the order would
            // make both equal and no edge would ever fire.
            oldMouse = currentMouse;
            oldKeyboard = currentKeyboard;
            currentMouse = Mouse.GetState();
            currentKeyboard = Keyboard.GetState();
        }

        public static bool LeftPress()
        { return oldMouse.LeftButton == ButtonState.Released && currentMouse.LeftButton == ButtonState.Pressed && GameInterface.game.IsActive; }
        
        public static bool LeftRelease()
        { return oldMouse.LeftButton == ButtonState.Pressed && currentMouse.LeftButton == ButtonState.Released && GameInterface.game.IsActive; }

        public static bool RightPress()
        { return oldMouse.RightButton == ButtonState.Released && currentMouse.RightButton == ButtonState.Pressed && GameInterface.game.IsActive; }
        
        public static bool RightRelease()
        { return oldMouse.RightButton == ButtonState.Pressed && currentMouse.RightButton == ButtonState.Released && GameInterface.game.IsActive; }

        /// <summary>
        /// Fires on key release, not press, and only on the single frame the key goes up.
        /// </summary>
        public static bool EscapeRelease()
        { return oldKeyboard.IsKeyDown(Keys.Escape) && currentKeyboard.IsKeyUp(Keys.Escape) && GameInterface.game.IsActive; }

        public static bool SpaceRelease()
        { return oldKeyboard.IsKeyDown(Keys.Space) && currentKeyboard.IsKeyUp(Keys.Space) && GameInterface.game.IsActive; }


    }
}
