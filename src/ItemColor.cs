/*
 * Represents a fixed source node whose levels come from a three-element array. With maxConnections
 * 0 nothing can link into it, but it can still link out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemColor : Item
    {
        public ItemColor(Vector2 initialPosition, int[] color) : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(0, 0, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(0, 100, 100, 100);

            this.R = color[0];
            this.G = color[1];
            this.B = color[2];

            this.maxConnections = 0;

            active = true;
        }
    }
}
