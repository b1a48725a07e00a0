/*
 * Represents a volume control in the options menu. Its levels are the capped sum of up to three
 * incoming links, recomputed each frame before the options physics runs. Volume adds the three
 * channels, so it ranges from 0 to 24, and the node never starts a link of its own.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class ItemAudio : OptionsItem
    {
        public int possibleColor;

        public int Volume
        {
            get { return R + G + B; }
        }

        public ItemAudio(Vector2 initialPosition, int possibleColor, bool music)
            : base(initialPosition)
        {
            this.possibleColor = possibleColor;

            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(110, 420, 100, 100);

            highlight.ChangeContent("Symbols");

            if(music)
                highlight.Source = new Rectangle(220, 520, 100, 100);
            else
                highlight.Source = new Rectangle(330, 520, 100, 100);

            this.maxConnections = 3;

            active = true;

            // R, G and B are still 0 here, so the display starts dark and eases up once links feed
            // it.
            visibleR = R;
            visibleG = G;
            visibleB = B;
        }

        /// <summary>
        /// Rejecting every target means Drag never finds a candidate, so this node cannot link out.
        /// </summary>
        public override bool CheckViability(Item item)
        {
            return false;
        }

        /// <summary>
        /// Recomputes the capped sum and copies it straight into the display color, skipping the
        /// easing in VisibleColor but keeping the same 0.5 floor.
        /// </summary>
        public void UpdateColorImmediately()
        {
            R = G = B = 0;

            foreach (Connection connection in connections)
            {
                R += connection.origin.R;
                G += connection.origin.G;
                B += connection.origin.B;
            }

            R = Math.Min(R, 8);
            G = Math.Min(G, 8);
            B = Math.Min(B, 8);

            visibleR = R;
            visibleG = G;
            visibleB = B;

            visibleR = Math.Max(visibleR, 0.5f);
            visibleG = Math.Max(visibleG, 0.5f);
            visibleB = Math.Max(visibleB, 0.5f);
        }

        public override void Update(Vector2 optionsPosition, bool update, bool constrain)
        {

            R = G = B = 0;

            foreach (Connection connection in connections)
            {
                R += connection.origin.R;
                G += connection.origin.G;
                B += connection.origin.B;
            }

            R = Math.Min(R, 8);
            G = Math.Min(G, 8);
            B = Math.Min(B, 8);

            base.Update(optionsPosition, update, constrain);
        }
    }
}
