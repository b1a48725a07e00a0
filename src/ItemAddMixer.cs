/*
 * Mixes up to three incoming links by adding their levels per channel, each capped at 8. The node
 * is active only with at least one input and every input active; otherwise it shows inactive gray
 * 5, 5, 5.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemAddMixer : Item
    {
        public ItemAddMixer(Vector2 initialPosition)
            : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(220, 0, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(220, 100, 100, 100);

            R = G = B = 5;

            visibleR = visibleG = visibleB = 5;

            this.maxConnections = 3;

            activated = true;
        }

        public override void Update()
        {

            active = false;

            // Starting false makes a node with no links inactive. Any inactive source forces false
            // and stops the scan.
            foreach (Connection connection in connections)
            {
                if (connection.origin.active)
                {
                    active = true;
                }
                else
                {
                    active = false;
                    break;
                }
            }

            if (active)
            {
                active = true;
                R = G = B = 0;

                // Sums, then caps: inputs 5, 0, 0 and 4, 3, 0 give 8, 3, 0, since the red sum 9 is
                // capped.
                foreach (Connection connection in connections)
                {
                    R += connection.origin.R;
                    G += connection.origin.G;
                    B += connection.origin.B;
                }

                R = Math.Min(R, 8);
                G = Math.Min(G, 8);
                B = Math.Min(B, 8);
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
