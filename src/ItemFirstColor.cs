/*
 * Adds two pulsing rings to a source node while it sits unlinked: one shrinks from scale 2 to 0
 * every 2 seconds, and the other grows from 0 to 2 every 3.5 seconds. Both clocks stop while the
 * node is dragged or has an outgoing link, so the pulse resumes where it paused, and the rings are
 * hidden meanwhile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemFirstColor : ItemColor
    {
        Sprite highlightCircle1, highlightCircle2;

        public ItemFirstColor(Vector2 initialPosition, int[] color)
            : base(initialPosition, color)
        {
            highlightCircle1 = new Sprite(Content);
            highlightCircle2 = new Sprite(Content);

            highlightCircle1.ChangeContent("Selection");
            highlightCircle2.ChangeContent("Selection");

            highlightCircle1.Scale = 2;
            highlightCircle2.Scale = 2;
        }

        public override void Update()
        {
            if (!dragged && outConnection == null)
                timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;

            if (!dragged && outConnection == null)
                timer2 += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;

            highlightCircle1.Position = position;
            highlightCircle2.Position = position;

            highlightCircle1.Scale = 2 - (timer % 2000) / 1000;
            highlightCircle2.Scale = (timer2 % 3500) / 1750;

            base.Update();
        }

        public override void Draw()
        {
            base.Draw();

            // Drawn after base.Draw in additive mode. The first ring has alpha 1 at scale 0 and 0
            // at scale 2, and the second peaks at 0.3.
            if (!dragged && outConnection == null)
                highlightCircle1.Draw(this.Color * (1 - highlightCircle1.Scale * 0.5f));

            if (!dragged && outConnection == null)
                highlightCircle2.Draw(this.Color * (0.3f - highlightCircle2.Scale * 0.15f));
        }
    }
}
