/*
 * Turns the color of its single incoming link into a gray, with every channel set to the input's
 * level sum divided by 3. No input, or an inactive one, makes it inactive gray 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemEqualizer : Item
    {

        public ItemEqualizer(Vector2 initialPosition) : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(330, 0, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(330, 100, 100, 100);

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
                // This holds the sum, not the mean, and integer division truncates: 8, 0, 1 gives
                // 9 / 3 = 3, and 8, 0, 0 gives 2.
                int average = connections[0].origin.R + connections[0].origin.G + connections[0].origin.B;
                this.R = this.G = this.B = average / 3;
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
