using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    /// <summary>
    /// Shows the selection of resolution.
    /// </summary>
    class ItemResolution : OptionsItem
    {
        /// <summary>
        /// Current selected resolution.
        /// </summary>
        public int resolution;

        private Sprite highlightCircle1;
        private Sprite highlightCircle2;
        private float changeHighlightIntensity;
        private SpriteFont font;

        public ItemResolution(Vector2 initialPosition)
            : base(initialPosition)
        {
            //Cargar gráficos correspondientes
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(110 * 1, 420, 100, 100);
            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(110 * 4, 520, 100, 100);

            highlightCircle1 = new Sprite(Content);
            highlightCircle2 = new Sprite(Content);

            highlightCircle1.ChangeContent("Selection");
            highlightCircle2.ChangeContent("Selection");

            highlightCircle1.Scale = 2;
            highlightCircle2.Scale = 2;

            maxConnections = 3;
            active = true;
            showOrbs = false;
            visibleR = R = 6;
            visibleG = G;
            visibleB = B;

            font = GameServices.content.Load<SpriteFont>("Info");

            timer2 = 3400;
        }

        /// <summary>
        /// Runs the base drop first, then applies graphics only when the chosen resolution or
        /// fullscreen flag differs from what is on screen.
        /// </summary>
        public override void Drop()
        {
            base.Drop();

            //Valida resolución y análiza la necesidad de refrescar los gráficos
            if (IsChanged())
            {
                GameInterface.mainMenu.options.ApplyGraphicsChanges();
            }
        }

        /// <summary>
        /// No need to connect with anything.
        /// </summary>
        public override bool CheckViability(Item item)
        {
            // Always refuses, so no item can be linked to this one.
            return false;
        }

        /// <summary>
        /// While a change is pending, or a circle is still mid-pulse, its timer keeps advancing.
        /// Once nothing is pending, each circle stops when its scale is back at or above 1.95.
        /// </summary>
        public override void Update(Vector2 optionsPosition, bool update, bool constrain)
        {
            //Resalta al llegar a la resolución actual
            if (IsChanged() || highlightCircle1.Scale < 1.95f)
                timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
            //Resalta al llegar a la resolución de la pantalla
            if (IsChanged() || highlightCircle2.Scale < 1.95f)
                timer2 += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
            //Amplia
            // Circle one shrinks from 2 to 0 every 2000 ms, and circle two grows from 0 to 2 every
            // 3500 ms. Starting timer2 at 3400 gives 3400 / 1750 ≈ 1.94, just under 1.95, so
            // circle two runs one cycle after creation.
            highlightCircle1.Scale = 2f - (timer % 2000) / 1000;
            highlightCircle2.Scale = (timer2 % 3500) / 1750;

            //Resalta al estar activo
            // Eases toward 0.8 while focused with a pending change, and toward 0 otherwise. The
            // factor of 5 per second sets the speed, so a dt of 0.016 s closes about 8% of the gap
            // each frame.
            if (IsFocused() && IsChanged())
                changeHighlightIntensity += (0.8f - changeHighlightIntensity) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5;
            else
                changeHighlightIntensity -= changeHighlightIntensity * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5;

            base.Update(optionsPosition, update, constrain);
        }

        /// <summary>
        /// Validates if the selection has changed the current resolution to the screen.
        /// </summary>
        private bool IsChanged()
        {
            // A change is pending if the screen's resolution index differs from the selection, or
            // the fullscreen option differs from the current mode. IndexOf returns -1 for a
            // resolution not in the list, so that always counts as changed.
            return !(GameInterface.game.supportedResolutions.IndexOf(GameServices.resolution) == resolution &&
                     GameInterface.mainMenu.options.fullscreen == GameInterface.fullscreen);
        }

        public override void Draw()
        {
            //Dibujar objeto normal.
            base.Draw();
            graphics.Draw(new Color(changeHighlightIntensity, changeHighlightIntensity, changeHighlightIntensity, changeHighlightIntensity));
            //Preparar texto
            String text = GameInterface.game.supportedResolutions[resolution].X.ToString();
            Vector2 textMeasures = font.MeasureString(text);
            //Dibujar Texto
            GameServices.spriteBatch.DrawString(font, text, position - new Vector2(textMeasures.X / 2, 30), new Color(0.8f, 0.8f, 0.8f, 0.8f));
            //Preparar texto
            text = GameInterface.game.supportedResolutions[resolution].Y.ToString();
            textMeasures = font.MeasureString(text);
            //Dibujar Texto
            GameServices.spriteBatch.DrawString(font, text, position - new Vector2(textMeasures.X / 2, 0), new Color(0.8f, 0.8f, 0.8f, 0.8f));

            //Dibujar destello
            highlightCircle1.Position = position;
            highlightCircle2.Position = position;
            // Fades as the circle grows: alpha is 1 - scale/2, full at scale 0 and zero at scale
            // 2.
            if (IsChanged() || highlightCircle1.Scale < 1.95f)
                highlightCircle1.Draw(Color * (1 - highlightCircle1.Scale * 0.5f));
            if (IsChanged() || highlightCircle2.Scale < 1.95f)
                highlightCircle2.Draw(Color * (0.3f - highlightCircle2.Scale * 0.15f));
        }
    }
}
