/*
 * Copies the color of its single incoming link with one channel removed, chosen at construction: 0
 * removes red, 1 green and any other value blue. A green filter turns 5, 6, 2 into 5, 0, 2. The
 * same index picks the symbol and highlight cells, and without an active input the node becomes
 * inactive gray 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemFilter : Item
    {
        /// <summary>
        /// The channel index is fixed at construction, and values other than 0 and 1 act as blue.
        /// </summary>
        int filteredColor;

        public ItemFilter(Vector2 initialPosition, int color) : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");

            highlight.ChangeContent("Symbols");

            if (color == 0)
            {
                graphics.Source = new Rectangle(110, 210, 100, 100);

                highlight.Source = new Rectangle(110, 310, 100, 100);
            }
            else if (color == 1)
            {
                graphics.Source = new Rectangle(220, 210, 100, 100);

                highlight.Source = new Rectangle(220, 310, 100, 100);
            }
            else
            {
                graphics.Source = new Rectangle(330, 210, 100, 100);

                highlight.Source = new Rectangle(330, 310, 100, 100);
            }

            R = G = B = 5;

            visibleR = visibleG = visibleB = 5;

            this.maxConnections = 1;

            activated = true;

            this.filteredColor = color;
        }

        public override void Update()
        {

            if (connections.Count > 0 && connections[0].origin.active)
            {
                active = true;
                this.R = connections[0].origin.R;
                this.G = connections[0].origin.G;
                this.B = connections[0].origin.B;

                if (filteredColor == 0)
                    R = 0;
                else if(filteredColor == 1)
                    G = 0;
                else
                    B = 0;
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
