/*
 * Raises each channel of its single incoming link by 2, up to 8, but leaves zero channels at 0, so
 * it brightens without adding hues: 0, 5, 7 becomes 0, 7, 8. Without an active input it is
 * inactive gray 5.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemLightener : Item
    {

        public ItemLightener(Vector2 initialPosition)
            : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(440, 0, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(440, 100, 100, 100);

            R = G = B = 5;

            visibleR = visibleG = visibleB = 5;

            this.maxConnections = 1;

            activated = true;
        }

        public override void Update()
        {
            if (connections.Count > 0 && connections[0].origin.active)
            {
                active = true;
                // A zero channel stays 0 rather than becoming 2.
                if (connections[0].origin.R > 0)
                    this.R = Math.Min(connections[0].origin.R + 2, 8);
                else
                    this.R = 0;
                if (connections[0].origin.G > 0)
                    this.G = Math.Min(connections[0].origin.G + 2, 8);
                else
                    this.G = 0;
                if (connections[0].origin.B > 0)
                    this.B = Math.Min(connections[0].origin.B + 2, 8);
                else
                    this.B = 0;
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
