/*
 * Represents a switch in the options menu that accepts no incoming links and shows no orbs. It can
 * link out only to a resolution item that also meets the usual distance and capacity rules.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemFullscreen : OptionsItem
    {
        public ItemFullscreen(Vector2 initialPosition)
            : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(110, 420, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(550, 520, 100, 100);

            // Sets a fixed red level of 6, and the display starts at it, so there is no fade-in.
            R = 6;

            visibleR = R;
            visibleG = G;
            visibleB = B;

            this.maxConnections = 0;

            active = true;

            showOrbs = false;
        }

        public override bool CheckViability(Item item)
        {
            return ((item is ItemResolution) && base.CheckViability(item));
        }
    }
}
