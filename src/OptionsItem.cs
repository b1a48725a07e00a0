/*
 * Adapts nodes to the options menu: neighbors and background offsets come from the menu. Update
 * takes the menu's offset, so frozenPosition keeps each node's place relative to the menu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class OptionsItem : Item
    {
        public Vector2 frozenPosition;

        protected override List<Item> otherItems
        {
            get { return GameInterface.mainMenu.options.items; }
        }

        protected override Vector2 background1Position
        {
            get { return GameInterface.mainMenu.backgroundPosition; }
        }

        protected override Vector2 background2Position
        {
            get { return GameInterface.mainMenu.background2Position; }
        }

        protected OptionsItem(Vector2 initialPosition)
            : base(initialPosition)
        {
            // Holds the absolute position until the first Update makes it relative to the menu.
            frozenPosition = position;
        }

        /// <summary>
        /// Repeats the Item.Update physics without the script pause. constrain gates the screen
        /// walls, update gates link and orb updates, and the display color eases before position is
        /// integrated.
        /// </summary>
        public virtual void Update(Vector2 optionsPosition, bool update, bool constrain)
        {
            if (dragged)
            {
                Drag();
                velocity *= 0.8f;
            }
            else if (Vector2.Distance(Vector2.Zero, velocity) > 24 - R - G - B ||
                     !FreeFloating)
            {
                velocity *= 0.95f;
            }

            if (dragged)
                selection.Scale += (0.3f - selection.Scale) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5;
            else if (selection.Scale < 1)
                selection.Scale += (selection.Scale - 0.29f) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 10;

            Repulse();

            Attract();

            if (constrain)
                Constrain();

            VisibleColor();

            if (update)
            {
                UpdateConnections();
                UpdateOrbs();
            }

            position += velocity * (float)GameServices.time.ElapsedGameTime.TotalSeconds;

            frozenPosition = position - optionsPosition;
        }

        /// <summary>
        /// Moves the node instantly, skipping physics, and refreshes links and orbs so they follow
        /// it.
        /// </summary>
        public void SetPosition(Vector2 newPosition)
        {
            position = newPosition;

            UpdateConnections();
            UpdateOrbs();
        }
    }
}
