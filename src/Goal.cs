/*
 * Represents a target node that only an active node of exactly its own color can link into. It
 * takes one incoming link and cuts it whenever the source's color stops matching. Each frame it
 * eases toward a fixed spot on the playfield unless held, animates two rings and a shockwave, and
 * brightens when hovered after victory. Picking it up after victory or during the fade calls Win
 * instead of starting a drag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class Goal : Item
    {
        /// <summary>
        /// The ring scales double as animation phase. Each ring's timer advances only while its
        /// scale is below 1.95 or victory is set, so outside victory a ring stops and hides once it
        /// reaches 1.95.
        /// </summary>
        Sprite highlightCircle1, highlightCircle2;
        Sprite shockwave;

        float endHighlightIntensity;

        public Goal(Vector2 initialPosition, int[] color) : base(initialPosition)
        {
            graphics.ChangeContent("Symbols");
            graphics.Source = new Rectangle(0, 210, 100, 100);

            highlight.ChangeContent("Symbols");
            highlight.Source = new Rectangle(0, 310, 100, 100);

            highlightCircle1 = new Sprite(Content);
            highlightCircle2 = new Sprite(Content);

            shockwave = new Sprite(Content);

            highlightCircle1.ChangeContent("Selection");
            highlightCircle2.ChangeContent("Selection");

            shockwave.ChangeContent("Selection");

            highlightCircle1.Scale = 2;
            highlightCircle2.Scale = 2;

            shockwave.Scale = 0;

            this.R = color[0];
            this.G = color[1];
            this.B = color[2];

            this.maxConnections = 1;

            active = true;
            goal = true;

            // The second ring starts near the end of its cycle: the first Update sets its scale to
            // 3400 / 1750 ≈ 1.94, so it grows briefly to 1.95 and then freezes until victory.
            timer2 = 3400;
        }

        public override void PickUp()
        {
            if (GameInterface.gameWorld.victory || GameInterface.gameWorld.fade)
            {
                GameInterface.gameWorld.Win();
            }
            else
            {
                base.PickUp();
            }
        }

        public override void Update()
        {
            // The first ring starts at scale 2 with timer 0, so outside victory it stays frozen
            // and hidden.
            if (GameInterface.gameWorld.victory || highlightCircle1.Scale < 1.95f)
                timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;

            if (GameInterface.gameWorld.victory || highlightCircle2.Scale < 1.95f)
                timer2 += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;

            highlightCircle1.Position = position;
            highlightCircle2.Position = position;

            // Ring one shrinks from 2 to 0 every 2000 ms, and ring two grows from 0 to 2 every
            // 3500 ms.
            highlightCircle1.Scale = 2 - (timer % 2000) / 1000;
            highlightCircle2.Scale = (timer2 % 3500) / 1750;

            if (GameInterface.gameWorld.fade)
            {
                // The shockwave grows 3 scale units per second while fading and snaps back to 0
                // otherwise; DrawGlare turns each unit into 400 of glare size.
                shockwave.Scale += (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3f;
            }
            else
                shockwave.Scale = 0;

            if (!dragged)
                position += (new Vector2(1460 * GameServices.aspectRatio, 540) - position) * 0.05f;

            if (IsFocused() && GameInterface.gameWorld.victory)
            {
                // Eases toward 0.8 at rate 5 per second while hovered after victory, and decays
                // toward 0 otherwise.
                endHighlightIntensity += (0.8f - endHighlightIntensity) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5f;
            }
            else
            {
                endHighlightIntensity -= endHighlightIntensity * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5f;
            }

            base.Update();

            // Runs after base.Update so the link is current. Any mismatch with the source's levels
            // breaks it, including a color change further upstream.
            if ((connections.Count > 0) && !connections[0].origin.SameColors(this))
            {
                connections[0].Break();
            }
        }

        public override void DrawGlare()
        {
            shockwave.Position = position;
            base.DrawGlare();

            GameInterface.glareColor.Parameters["size"].SetValue(shockwave.Scale * 400);
            GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();

            shockwave.Draw();
            shockwave.Draw();
        }

        public override void Draw()
        {
            base.Draw();

            // Drawn after base.Draw, which leaves the batch in additive mode, so this gray tint
            // adds brightness over the symbol.
            graphics.Draw(new Color(endHighlightIntensity, endHighlightIntensity,
                            endHighlightIntensity, endHighlightIntensity));
            
            if(GameInterface.gameWorld.victory || highlightCircle1.Scale < 1.95f)
                highlightCircle1.Draw(this.Color * (1 - highlightCircle1.Scale * 0.5f));

            if (GameInterface.gameWorld.victory || highlightCircle2.Scale < 1.95f)
                highlightCircle2.Draw(this.Color * (0.3f - highlightCircle2.Scale * 0.15f));
        }
    }
}
