/*
 * Passes on the color of its single incoming link lowered by 2 per channel and floored at 0, so 5,
 * 1, 8 becomes 3, 0, 6. Without an active input it turns inactive gray 5, 5, 5.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemDarkener : Item
    {
        public ItemDarkener(Vector2 initialPosition) : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(550, 0, 112, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(550, 100, 112, 100);

            R = G = B = 5;

            visibleR = visibleG = visibleB = 5;

            this.maxConnections = 1;

            activated = true;
        }

        public override void Update()
        {
            // Only the first link is read, and maxConnections 1 keeps it the only one.
            if (connections.Count > 0 && connections[0].origin.active)
            {
                active = true;
                R = Math.Max(connections[0].origin.R - 2, 0);
                G = Math.Max(connections[0].origin.G - 2, 0);
                B = Math.Max(connections[0].origin.B - 2, 0);
            }
            else
            {
                R = G = B = 5;
                active = false;
            }

            base.Update();
        }
    }
}
