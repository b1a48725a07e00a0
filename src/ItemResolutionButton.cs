/*
 * Moves the selected resolution in the options menu up or down by one each time the item is
 * dropped. The index stays within the list of supported resolutions. The constructor uses the flag
 * to pick the plus or minus symbol and a red value of 8 or 4, and the item accepts no connections.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    /// <summary>
    /// Buttons for select another available resolution.
    /// </summary>
    class ItemResolutionButton : OptionsItem
    {
        //Define si el ítem es +1 ó -1
        private bool plus;

        public ItemResolutionButton(Vector2 initialPosition, bool plus)
            : base(initialPosition)
        {
            //Cargar gráficos correspondientes
            graphics.ChangeContent("Symbols");
            if (plus)
                graphics.Source = new Rectangle(110 * 2, 420, 100, 100);
            else
                graphics.Source = new Rectangle(110 * 3, 420, 100, 100);
            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(110 * 4, 520, 100, 100);

            if (plus)
                R = 8;
            else
                R = 4;
            visibleR = R;
            visibleG = G;
            visibleB = B;
            maxConnections = 0;
            active = true;
            showOrbs = false;

            this.plus = plus;
        }

        /// <summary>
        /// base.Drop runs first. The bounds checks make plus at the last entry, or minus at index
        /// 0, leave the selection unchanged, so with three resolutions the index stays between 0
        /// and 2.
        /// </summary>
        public override void Drop()
        {
            base.Drop();

            //Acción si es avanzar de resolución
            if (plus && GameInterface.mainMenu.options.selectedResolution < GameInterface.game.supportedResolutions.Count - 1)
                GameInterface.mainMenu.options.selectedResolution++;
            //Acción si es disminuir de resolución
            if (!plus && GameInterface.mainMenu.options.selectedResolution > 0)
                GameInterface.mainMenu.options.selectedResolution--;
        }
    }
}
