/*
 * Represents a non-interactive title piece. Types 0 to 4 take one of five 200-pixel cells spaced
 * 210 pixels apart in the logo sheet, and higher types take a 937 by 100 strip with a standard
 * symbol highlight. It has no orbs and accepts no links.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemLogo : Item
    {
        public ItemLogo(Vector2 initialPosition, int type, int[] color)
            : base(initialPosition)
        {
            this.showOrbs = false;
            // Replaces the sprite built by the base constructor with a fresh one.
            graphics = new Sprite(Content);
            graphics.ChangeContent("Logo");

            highlight.ChangeContent("Logo");

            if (type < 5)
            {
                graphics.Source = new Rectangle(type * 210, 0, 200, 200);
                highlight.Source = new Rectangle(type * 210, 210, 200, 200);
            }
            else
            {
                graphics.Source = new Rectangle(0, 510, 937, 100);

                highlight.ChangeContent("Symbols");
                highlight.Source = new Rectangle(0, 100, 100, 100);
            }

            this.R = color[0];
            this.G = color[1];
            this.B = color[2];

            this.maxConnections = 0;

            active = true;
        }
    }
}
