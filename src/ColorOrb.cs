namespace ColorAssembler
{
    #region using statements

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// Orb component for an Item
    /// </summary>
    internal class ColorOrb
    {
        #region Constants

        /// <summary>
        /// Red color orb
        /// </summary>
        private const int Red = 0;

        /// <summary>
        /// Green color orb
        /// </summary>
        private const int Green = 1;

        /// <summary>
        /// Blue color orb
        /// </summary>
        private const int Blue = 2;

        #endregion

        #region Fields

        /// <summary>
        /// The orb is created at scale 0 and grows toward the size passed to Update.
        /// </summary>
        private Sprite graphics;

        private int color; // red, green or blue

        private int slot; // each slot adds PI / 8 radians to the angle

        private Item parent;

        private float rotation; // based on RGB value

        private Vector2 position;
        #endregion

        #region Initialization

        /// <summary>
        /// Initiliaze new color orb
        /// </summary>
        /// <param name="initialColor">Red, Green or Blue</param>
        /// <param name="initialSlot">Slot index (each slot adds PI / 8 radians)</param>
        /// <param name="initialParent">Parent item of this orb</param>
        public ColorOrb(int initialColor, int initialSlot, Item initialParent)
        {
            this.color = initialColor;
            this.slot = initialSlot;
            this.parent = initialParent;

            this.graphics = new Sprite(this.parent.Content);

            // Green uses Orb3 and blue uses Orb2; the texture names do not follow the index order.
            switch (this.color)
            {
                case Red:
                    this.graphics.ChangeContent("Orb1");
                    break;
                case Green:
                    this.graphics.ChangeContent("Orb3");
                    break;
                case Blue:
                    this.graphics.ChangeContent("Orb2");
                    break;
            }

            this.graphics.Scale = 0;
        }

        #endregion

        #region Update and draw

        /// <summary>
        /// Update this orb
        /// </summary>
        /// <param name="size">Orb size</param>
        public void Update(float size)
        {
            float angle = 0;

            // Spin speed grows as the parent's R+G+B total falls below 48 and reverses above it;
            // at a total of 48 the orbs stand still.
            this.rotation += (48 - this.parent.R - this.parent.G - this.parent.B) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 0.005f;

            switch (this.color)
            {
                case Red:
                    angle = 0;
                    break;
                case Green:
                    // Red, green and blue sit 120 degrees apart, and each slot adds another 22.5
                    // degrees.
                    angle = (float)-(2 * System.Math.PI / 3);
                    break;
                case Blue:
                    angle = (float)(2 * System.Math.PI / 3);
                    break;
            }

            angle += (float)(System.Math.PI * this.slot / 8) + this.rotation;

            // Orbs circle the parent at a fixed 70 pixels.
            Vector2 offset = new Vector2((float)System.Math.Cos(angle) * 70, (float)System.Math.Sin(angle) * 70);

            this.position = this.parent.position + offset;

            this.graphics.Scale += (size - this.graphics.Scale) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 2f;

            this.graphics.Position = this.position;
        }

        /// <summary>
        /// Draw orb
        /// </summary>
        public void Draw()
        {
            Color c = new Color(0, 0, 0);
            float alpha = 1f;
            // Orbs below half size fade in, so alpha is 2 × scale until scale reaches 0.5.
            if (this.graphics.Scale < 0.5)
            {
                alpha = this.graphics.Scale * 2;
            }

            switch (this.color)
            {
                case Red:
                    c = new Color(1f, 0.4f, 0.4f) * alpha;
                    break;
                case Green:
                    c = new Color(0.4f, 1f, 0.4f) * alpha;
                    break;
                case Blue:
                    c = new Color(0.4f, 0.4f, 1f) * alpha;
                    break;
            }

            // The orb is drawn twice with the same colour, which makes it brighter.
            this.graphics.Draw(c);
            this.graphics.Draw(c);
        }

        #endregion
    }
}
