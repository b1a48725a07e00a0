/*
 * Holds shared content, the sprite batch, the current resolution and frame time used by
 * GameInterface.
 */
using System.Dynamic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ColorAssembler {
    class GameServices {
        public static ContentManager content;
        public static SpriteBatch spriteBatch;

        public static Vector2 resolution;
        /// <summary>
        /// Width-to-height ratio relative to 16:9, e.g. 1920x1080 gives 1.
        /// </summary>
        public static float aspectRatio { get { return resolution.X / 16 / (resolution.Y / 9); } }

        public static GameTime time;
    }
}
