/*
 * Implements a clickable menu button that draws an additive glare through a shader, a base sprite,
 * a hover highlight, an optional level-number tile and an optional particle line to another
 * button. Update should run once per frame. It advances the connection timer and eases the
 * highlight up or down. It reports a click only when the left button is pressed and then released
 * over an opaque pixel of the sprite. Draw reads the state Update leaves (highlightIntensity,
 * timer) and moves every sprite to the public position, which callers may change between frames.
 * Draw ends and restarts the shared sprite batch, and leaves it in immediate additive mode.
 */
namespace ColorAssembler
{
    #region using statements

    using System.Collections.Generic;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    #endregion

    /// <summary>
    /// Push button with animations
    /// </summary>
    internal class Button
    {
        #region Fields

        /// <summary>
        /// Public so menus can move the button. Draw copies it onto each sprite every frame;
        /// graphics.Position is otherwise set only in the constructor.
        /// </summary>
        public Vector2 position;

        private Sprite graphics;
        private Sprite glare;
        private Sprite highlight;

        /// <summary>
        /// Eased value between 0 and 1 that Update moves and Draw uses as the highlight's opacity.
        /// </summary>
        private float highlightIntensity;
        public Color glareColor;

        public bool enabled;

        public float rotation;

        /// <summary>
        /// Set by a left press over the button and cleared by any left release. While it is set,
        /// the highlight keeps rising even after the cursor leaves.
        /// </summary>
        private bool pressed;
        /// <summary>
        /// Null until Connect runs. Connect also creates connectionParticles, so DrawConnection is
        /// only reached once both exist.
        /// </summary>
        private Button connectedTo;
        private List<Sprite> connectionParticles;

        /// <summary>
        /// Milliseconds accumulated by UpdateConnection. DrawConnection only uses it modulo 500, as
        /// a repeating half-second cycle.
        /// </summary>
        private float timer;

        // display
        private int levelNumber;
        /// <summary>
        /// Created only by the level constructor. Otherwise levelNumber stays 0, which tells Draw
        /// to skip the number tile.
        /// </summary>
        private Sprite symbol;

        #endregion

        #region Initialization

        /// <summary>
        /// Initialize push button
        /// </summary>
        /// <param name="source">Source in sprite sheet</param>
        /// <param name="position">Position in pixels</param>
        /// <param name="glareSize">Diameter of glare in pixels</param>
        /// <param name="glareColor">Color of surrounding glare</param>
        public Button(Rectangle source, Vector2 position, int glareSize, Color glareColor)
        {
            this.position = position;

            this.graphics = new Sprite(GameInterface.content);
            this.glare = new Sprite(GameInterface.content);
            this.highlight = new Sprite(GameInterface.content);

            this.graphics.ChangeContent("Buttons");
            this.glare.ChangeContent("Glare");
            this.highlight.ChangeContent("ButtonHighlight");

            this.graphics.Source = source;
            this.graphics.Position = position;
            // Stores the diameter as a scale over 700. Draw multiplies it back by 700 to hand the
            // shader the pixel diameter, e.g. glareSize 350 gives scale 0.5 and size 350.
            this.glare.Scale = glareSize / 700f;
            this.glareColor = glareColor;
            this.enabled = true;

            // Sprites narrower than 200 pixels get a highlight scaled to 0.45.
            if (this.graphics.Size.Width < 200)
            {
                this.highlight.Scale = 0.45f;
            }
        }

        /// <summary>
        /// Initialize level select button with number
        /// </summary>
        /// <param name="source">Source in sprite sheet</param>
        /// <param name="position">Position in pixels</param>
        /// <param name="glareSize">Diameter of glare in pixels</param>
        /// <param name="glareColor">Color of surrounding glare</param>
        /// <param name="levelNum">Level associated with thist button</param>
        public Button(Rectangle source, Vector2 position, int glareSize, Color glareColor, int levelNum)
        {
            this.position = position;

            this.graphics = new Sprite(GameInterface.content);
            this.glare = new Sprite(GameInterface.content);
            this.highlight = new Sprite(GameInterface.content);
            this.symbol = new Sprite(GameInterface.content);

            this.graphics.ChangeContent("Buttons");
            this.glare.ChangeContent("Glare");
            this.highlight.ChangeContent("ButtonHighlight");

            this.graphics.Source = source;
            this.graphics.Position = position;
            this.glare.Scale = glareSize / 700f;
            this.glareColor = glareColor;
            this.enabled = true;

            if (this.graphics.Size.Width < 200)
            {
                this.highlight.Scale = 0.45f;
            }

            this.levelNumber = levelNum;

            this.symbol.ChangeContent("Levelnumbers");
            // Chooses a 100x100 cell with the ones digit as column and the tens digit as row, e.g.
            // level 23 maps to the cell at (300, 200).
            this.symbol.Source = new Rectangle((this.levelNumber % 10) * 100, (this.levelNumber / 10) * 100, 100, 100);
        }

        /// <summary>
        /// Connects this button to another
        /// </summary>
        /// <param name="target">Target button</param>
        public void Connect(Button target)
        {
            this.connectedTo = target;

            this.connectionParticles = new List<Sprite>();
            // Fifteen particles, matching the divisor 15 and the last index 14 used in
            // DrawConnection.
            for (int i = 0; i < 15; i++)
            {
                var tmp = new Sprite(GameInterface.content);
                tmp.ChangeContent("Particle3");
                this.connectionParticles.Add(tmp);
            }
        }

        #endregion

        #region Update and draw

        /// <summary>
        /// Update this button
        /// </summary>
        /// <returns>True if button was pressed</returns>
        public bool Update()
        {
            // The timer advances on every Update, whether or not a connection exists.
            this.UpdateConnection();

            if (this.pressed || this.IsFocused())
            {
                // Exponential ease that closes 5 × elapsed seconds of the remaining gap each
                // frame. At 60 frames per second that is about 8% per frame, so from 0 it reaches
                // roughly 0.08 after one frame.
                this.highlightIntensity += (1 - this.highlightIntensity) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5;
            }
            else
            {
                // Same rate, decaying toward zero.
                this.highlightIntensity -= this.highlightIntensity * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5;
            }

            // A press only starts a click when it lands on the button. enabled is not checked
            // here, only on release.
            if (MouseController.LeftPress() && IsFocused() && !this.pressed)
            {
                this.pressed = true;
            }

            // Any release clears pressed, so dragging off the button before releasing cancels the
            // click. True is returned at most once per press, and only if the button is enabled
            // and still under the cursor.
            if (MouseController.LeftRelease())
            {
                if (this.enabled && this.pressed && this.IsFocused())
                {
                    this.pressed = false;
                    return true;
                }

                this.pressed = false;
            }

            return false;
        }

        /// <summary>
        /// Update the connection
        /// </summary>
        public void UpdateConnection()
        {
            this.timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
        }

        /// <summary>
        /// Is mouse cursor focused on button
        /// </summary>
        /// <returns>True if focused</returns>
        public bool IsFocused()
        {
            Vector2 mouse = MouseController.MousePosition;

            // Bounds test against the sprite's Size rectangle, exclusive on every edge.
            if (mouse.X > this.graphics.Size.X && mouse.X < this.graphics.Size.X + this.graphics.Size.Width &&
                mouse.Y > this.graphics.Size.Y && mouse.Y < this.graphics.Size.Y + this.graphics.Size.Height)
            {
                // Per-pixel check: only pixels with nonzero alpha count, so the transparent
                // corners of the sprite image don't register hover or clicks.
                if (this.graphics.GetPixelColor((int)mouse.X, (int)mouse.Y).A > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Draw button
        /// </summary>
        public void Draw()
        {
            this.Draw(Color.White);
        }

        /// <summary>
        /// Draw button with color
        /// </summary>
        /// <param name="tint">Draw color</param>
        public void Draw(Color tint)
        {
            // A disabled button draws nothing at all, including its glare and connection line.
            if (this.enabled)
            {
                // glare
                GameServices.spriteBatch.End();
                // Immediate mode lets the effect pass applied below act on the glare draw that
                // follows. The additive blend lets the glare only brighten what is behind it.
                GameServices.spriteBatch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.Additive,
                    SamplerState.LinearClamp,
                    DepthStencilState.Default,
                    RasterizerState.CullCounterClockwise,
                    null,
                    Matrix.CreateScale(GameInterface.resolutionScale));

                // The shader receives the button position offset by each of the two main-menu
                // background positions. It also receives the glare color converted to 0 to 1
                // components with zero alpha.
                GameInterface.glareColor.Parameters["position"].SetValue(this.position + GameInterface.mainMenu.backgroundPosition);
                GameInterface.glareColor.Parameters["position2"].SetValue(this.position + GameInterface.mainMenu.background2Position);
                GameInterface.glareColor.Parameters["lightColor"].SetValue(new Vector4(this.glareColor.R / 255f, this.glareColor.G / 255f, this.glareColor.B / 255f, 0));
                GameInterface.glareColor.Parameters["size"].SetValue(this.glare.Scale * 700);
                GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();
                this.glare.Position = this.position;
                this.glare.Draw(tint);

                GameServices.spriteBatch.End();
                // Restarting the batch draws the button sprites with the batch's own shader rather
                // than the glare pass. The blend is still additive.
                GameServices.spriteBatch.Begin(
                    SpriteSortMode.Immediate,
                    BlendState.Additive,
                    SamplerState.LinearClamp,
                    DepthStencilState.Default,
                    RasterizerState.CullCounterClockwise,
                    null,
                    Matrix.CreateScale(GameInterface.resolutionScale));

                // button
                this.graphics.Position = this.position;
                this.graphics.Rotation = this.rotation;
                this.graphics.Draw(tint);

                this.highlight.Position = this.position;
                // A levelNumber of 0 marks a plain button, whose highlight uses the tint scaled by
                // intensity. A level button highlights only when its level is at most
                // unlockedLevel + 1 (unlockedLevel 4 allows levels up to 5), in a gray that
                // ignores the tint. Its number tile is always drawn.
                if (this.levelNumber == 0)
                {
                    this.highlight.Draw(tint * this.highlightIntensity);
                }
                else
                {
                    if (this.levelNumber <= GameInterface.unlockedLevel + 1)
                    {
                        this.highlight.Draw(new Color(this.highlightIntensity, this.highlightIntensity, this.highlightIntensity, this.highlightIntensity));
                    }

                    // level number
                    this.symbol.Position = this.position;
                    this.symbol.Draw(tint);
                }

                // connection
                if (this.connectedTo != null)
                {
                    this.DrawConnection();
                }
            }
        }

        /// <summary>
        /// Draw connection to target button
        /// </summary>
        public void DrawConnection()
        {
            int i = 0;
            foreach (var sprite in this.connectionParticles)
            {
                // Particle i sits i/15 of the way along the line, plus a drift of (timer mod
                // 500)/7500 of the line, which is at most 1/15, one slot. Every 500 ms the row
                // moves forward one slot and snaps back, e.g. at timer 250 each particle is half a
                // slot ahead.
                sprite.Position = this.position + (this.connectedTo.position - this.position) * i / 15.0f + ((this.timer % 500) * (this.connectedTo.position - this.position) / 7500);
                // All particles share one rotation pointing from this button to the target.
                sprite.Rotation = (float)System.Math.Atan2(this.connectedTo.position.Y - this.position.Y, this.connectedTo.position.X - this.position.X);

                float mod = 1;
                // The first particle fades in and the last fades out over the same 500 ms cycle,
                // which hides the snap back.
                if (i == 0)
                {
                    mod = (this.timer % 500) / 500;
                }
                else if (i == 14)
                {
                    mod = 1 - ((this.timer % 500) / 500);
                }

                // Peak opacity is 80% of the glare color.
                sprite.Draw(this.glareColor * (mod * 0.8f));
                i++;
            }
        }
        #endregion
    }
}
