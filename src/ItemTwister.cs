/*
 * Rotates the color channels of the single item wired into it, in the direction chosen at
 * construction. The constructor picks the symbol regions for that direction and allows one
 * connection. Each frame, Update copies the origin's channels in rotated order while the origin is
 * active. Otherwise it resets to the neutral 5 and goes inactive, then calls the base update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    /// <summary>
    /// Changes the displacement of RGB colors.
    /// </summary>
    class ItemTwister : Item
    {
        /// <summary>
        /// Clockwise or counterclockwise.
        /// </summary>
        private bool clockwise;

        public ItemTwister(Vector2 initialPosition, bool clockwise) : base(initialPosition)
        {
            //Cargar gráficos correspondientes
            graphics.ChangeContent("Symbols");
            highlight.ChangeContent("Symbols");
            if (clockwise)
            {
                graphics.Source = new Rectangle(110 * 6, 210, 100, 100);
                highlight.Source = new Rectangle(110 * 6, 310, 100, 100);
            }
            else
            {
                graphics.Source = new Rectangle(110 * 7, 210, 100, 100);
                highlight.Source = new Rectangle(110 * 7, 310, 100, 100);
            }

            R = G = B = 5;
            visibleR = visibleG = visibleB = 5;
            maxConnections = 1;
            activated = true;
            this.clockwise = clockwise;
        }

        public override void Update()
        {
            // The count is checked before indexing, so an unconnected twister never reads
            // connections[0] and drops straight to the idle color.
            if (connections.Count > 0 && connections[0].origin.active)
            {
                active = true;
                // Example: an origin of (9,3,0) becomes (3,0,9) clockwise and (0,9,3)
                // counterclockwise.
                if (clockwise)
                {
                    R = connections[0].origin.G;
                    G = connections[0].origin.B;
                    B = connections[0].origin.R;
                }
                else
                {
                    R = connections[0].origin.B;
                    G = connections[0].origin.R;
                    B = connections[0].origin.G;
                }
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
