/*
 * Copies the color of its single incoming link exactly. Unlike the other single-input nodes,
 * losing the link keeps the last color and active state. Only an inactive source resets it to
 * inactive gray 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemImitator : Item
    {
        public ItemImitator(Vector2 initialPosition) : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(550, 210, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(550, 310, 100, 100);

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
                this.R = connections[0].origin.R;
                this.G = connections[0].origin.G;
                this.B = connections[0].origin.B;
            }
            else if (connections.Count > 0 && !connections[0].origin.active)
            {
                R = G = B = 5;

                active = false;
            }

            base.Update();
        }
    }
}
