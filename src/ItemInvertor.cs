/*
 * Inverts the color of its single incoming link; with no active input it becomes inactive gray 5,
 * 5, 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemInvertor : Item
    {
        public ItemInvertor(Vector2 initialPosition)
            : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(440, 210, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(440, 310, 100, 100);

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
                // Each channel is subtracted from 8, so 8, 2, 0 becomes 0, 6, 8, and levels stay
                // within 0 to 8 when the source's do.
                this.R = 8 - connections[0].origin.R;
                this.G = 8 - connections[0].origin.G;
                this.B = 8 - connections[0].origin.B;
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
