using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    /// <summary>
    /// Calibration orbs for volume (only volume).
    /// </summary>
    class ItemVolume : OptionsItem
    {
        /// <summary>
        /// The orb needs to be joined with one sound in one previous calibration.
        /// </summary>
        private int addedColor;

        /// <summary>
        /// color must hold at least three entries, read as R, G and B. Visible values are drawn at
        /// twice the logical level.
        /// </summary>
        public ItemVolume(Vector2 initialPosition, params int[] color)
            : base(initialPosition)
        {
            //Cargar gráficos correspondientes
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(110 * 2, 420, 100, 100);
            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(110 * 4, 520, 100, 100);

            R = color[0];
            G = color[1];
            B = color[2];
            visibleR = R * 2;
            visibleG = G * 2;
            visibleB = B * 2;
            maxConnections = 0;
            active = true;

            //Determinar el sonido asociado
            if (R > 0)
                addedColor = 0;
            else if (G > 0)
                addedColor = 1;
            else
                addedColor = 2;
        }

        /// <summary>
        /// Buffer steps.
        /// </summary>
        protected override void VisibleColor()
        {
            // Eases each visible channel toward twice its value, closing about three times the
            // remaining gap per second. This keeps the same doubled scale the constructor uses.
            visibleR += (R * 2 - visibleR) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
            visibleG += (G * 2 - visibleG) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
            visibleB += (B * 2 - visibleB) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
        }

        /// <summary>
        /// Only sound objects will be accepted, with one condition.
        /// </summary>
        public override bool CheckViability(Item item)
        {
            // Accepts only an ItemAudio whose possibleColor equals this orb's channel, and only if
            // the base check also passes.
            return item is ItemAudio && ((ItemAudio)item).possibleColor == addedColor && base.CheckViability(item);
        }
    }
}
