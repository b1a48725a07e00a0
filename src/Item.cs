/*
 * Provides the shared node behavior: a draggable body with integer color levels 0 to 8 per
 * channel, spring physics, links to other nodes, orb indicators and glare rendering. Update folds
 * drag input, damping, repulsion, attraction along links and edge walls into a velocity,
 * integrates it, then updates links, orbs and the eased display color. While dragged, a node
 * tracks the nearest node it may link to as a potential link, which Drop establishes. Subclasses
 * derive their color from incoming links in Update before calling the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ColorAssembler;

namespace ColorAssembler
{
    class Item
    {

        protected Sprite glare, graphics,
                         highlight;

        public Vector2 position;

        /// <summary>
        /// These are color levels per channel. Color divides by 8, so 8 is full intensity, and each
        /// orb stands for two levels.
        /// </summary>
        public int R, G, B;

        /// <summary>
        /// The display color eases toward R, G and B and is floored at 0.5.
        /// </summary>
        public float visibleR, visibleG, visibleB;

        protected bool dragged;

        public bool active;

        /// <summary>
        /// goal marks a target node, and CheckViability lets only an active node of equal color
        /// link into one.
        /// </summary>
        protected bool activated, goal;

        protected Vector2 velocity;

        public int maxConnections;

        /// <summary>
        /// These are incoming links, whose origin is the other node; CheckViability bounds their
        /// number by maxConnections. outConnection is the single outgoing link, whose target is the
        /// other node.
        /// </summary>
        public List<Connection> connections;

        public Connection outConnection, potentialConnection,
                          dyingConnection;

        protected List<ColorOrb> orbsR,
                                 orbsG,
                                 orbsB;

        public Sprite selection;

        protected float timer,
                        timer2;

        protected bool showOrbs;

        protected Item(Vector2 initialPosition)
        {
            graphics = new Sprite(Content);
            highlight = new Sprite(Content);

            glare = new Sprite(Content);
            glare.ChangeContent("Glare");

            selection = new Sprite(Content);
            selection.ChangeContent("Selection");

            // X is scaled by the aspect ratio, matching the scaled right wall in Constrain.
            position = new Vector2(initialPosition.X * GameServices.aspectRatio, initialPosition.Y);

            connections = new List<Connection>();

            orbsR = new List<ColorOrb>();
            orbsG = new List<ColorOrb>();
            orbsB = new List<ColorOrb>();

            // Four orbs per channel cover levels 0 to 8 at two levels per orb.
            for (int i = 0; i < 4; i++)
            {
                orbsR.Add(new ColorOrb(0, i, this));
                orbsG.Add(new ColorOrb(1, i, this));
                orbsB.Add(new ColorOrb(2, i, this));
            }

            showOrbs = true;
        }

        public Microsoft.Xna.Framework.Content.ContentManager Content
        {
            get { return GameInterface.content; }
        }

        protected bool FreeFloating
        {
            // True with no incoming or outgoing link; only such free nodes can drift undamped in
            // Update.
            get { return connections.Count == 0 && outConnection == null; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

        public Color Color
        {
            get { return new Color(visibleR/8f, visibleG/8f, visibleB/8f); }
        }

        protected virtual List<Item> otherItems
        {
            get { return GameInterface.gameWorld.items; }
        }

        protected virtual Vector2 background1Position
        {
            get { return GameInterface.gameWorld.backgroundPosition; }
        }

        protected virtual Vector2 background2Position
        {
            get { return GameInterface.gameWorld.background2Position; }
        }

        public virtual void PickUp()
        {
            dragged = true;
            GameInterface.PlaySound(GameInterface.soundSelect);
        }

        public virtual void Drag()
        {
            // Adds a spring force toward the mouse, and Update damps velocity by 0.8 on each
            // dragged frame.
            velocity += (MouseController.MousePosition - position) * 2;

            // Only a node without an outgoing link searches for a target, and goals never link
            // out.
            if (outConnection == null && !goal)
            {
                Item closestItem = null;

                foreach (Item item in otherItems)
                {
                    // Keeps the nearest viable node; on equal distance the first one found stays.
                    if (CheckViability(item))
                        if (closestItem == null || 
                            Vector2.Distance(position, item.position) < Vector2.Distance(position, closestItem.position))
                            closestItem = item;
                }

                // The link is recreated only when the nearest target changes, so an unchanged
                // target keeps the same Connection object and its state. With no candidate it ends
                // up null.
                if (potentialConnection == null ||
                    potentialConnection.target != closestItem)
                    potentialConnection = new Connection(this, closestItem);

                if (closestItem == null)
                    potentialConnection = null;
            }
        }

        public virtual bool CheckViability(Item item)
        {
            // A target must be another node within 300 units with spare incoming capacity, so a
            // node with maxConnections 0 never qualifies.
            if (item != this &&
                Vector2.Distance(position, item.position) < 300 &&
                item.connections.Count < item.maxConnections)
            {
                // This parses as !goal || (SameColors && active): ordinary targets always pass,
                // while goals require an active source with identical levels.
                if (!item.goal || SameColors(item) && active)
                {
                    Connection connection = item.outConnection;

                    // Follows the target's outgoing chain. Reaching this node means the link would
                    // close a loop: with A linked into B, B may not link into A.
                    while (connection != null)
                    {
                        if (connection.target == this)
                            return false;
                        else
                            connection = connection.target.outConnection;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same rules as CheckViability without the 300-unit distance limit.
        /// </summary>
        public bool CheckVirtualViability(Item item)
        {
            if (item != this &&
                item.connections.Count < item.maxConnections)
             {
                 if(!item.goal || SameColors(item) && active) 
            	{
                    Connection connection = item.outConnection;
                    
                    while(connection != null)
                    {
                        if(connection.target == this)
                            return false;
                        else
                            connection = connection.target.outConnection;
                    }
                    
                    return true;
                }
			}
			
			return false;
        }
        
        public bool SameColors(Item item)
        {
            return (this.R == item.R && this.G == item.G && this.B == item.B);
        }

        public virtual void Drop()
        {
            dragged = false;

            // Turns the candidate chosen during Drag into a real link; a release with no candidate
            // links nothing.
            if (potentialConnection != null)
            {
                potentialConnection.Establish(false);
                potentialConnection = null;
            }

            GameInterface.PlaySound(GameInterface.soundDeselect);
        }

        public bool IsFocused()
        {
            Vector2 mousePosition = MouseController.MousePosition;

            // Tests the sprite's rectangle first, then the pixel alpha, so transparent corners of
            // the symbol do not count as hovering.
            if (mousePosition.X > graphics.Size.X && mousePosition.X < graphics.Size.X + graphics.Size.Width &&
                mousePosition.Y > graphics.Size.Y && mousePosition.Y < graphics.Size.Y + graphics.Size.Height)
                return (graphics.GetPixelColor((int)mousePosition.X, (int)mousePosition.Y).A > 0);

            return false;
        }

        protected void Repulse()
        {
            foreach (Item item in otherItems)
            {
                if (item != this)
                {
                    Vector2 repulsionVector = position - item.position;
                    repulsionVector.Normalize();

                    float distance = Vector2.Distance(item.position, position);

                    // Each node within 150 units pushes with force 150 minus the distance: at 100
                    // units the push is 50, and at 150 or more it is 0.
                    repulsionVector *= Math.Max(150 - distance, 0);

                    velocity += repulsionVector;
                }
            }
        }

        protected void Attract()
        {
            foreach (Connection connection in connections)
            {
                AttractItem(connection.origin);
            }

            if (outConnection != null)
            {
                AttractItem(outConnection.target);
            }
        }

        private void AttractItem(Item item)
        {
            Vector2 attractionVector = item.position - position;
            attractionVector.Normalize();

            float distance = Vector2.Distance(item.position, position);

            // Links pull only beyond 400 units: at 500 units the pull adds 100 to velocity, and
            // below 400 it adds nothing.
            attractionVector *= Math.Max(distance - 400, 0);

            velocity += attractionVector;
        }

        protected virtual void Constrain()
        {
            // These are soft walls: a node past a margin gains velocity of twice its overshoot, so
            // at X = 30 it gains 40.
            if (position.X < 50)
                velocity.X += (-position.X + 50) * 2;
            else if(position.X > 1870 * GameServices.aspectRatio)
                velocity.X -= (position.X - 1870 * GameServices.aspectRatio) * 2;

            if (position.Y < 50)
                velocity.Y += (-position.Y + 50) * 2;
            else if (position.Y > 1030)
                velocity.Y -= (position.Y - 1030) * 2;
        }

        public virtual void Update()
        {
            // All motion and link updates pause while a script runs.
            if (!GameInterface.script)
            {
                if (dragged)
                {
                    Drag();
                    velocity *= 0.8f;
                }
                else if (Vector2.Distance(Vector2.Zero, velocity) > 24 - R - G - B ||
                         !FreeFloating )
                {
                    velocity *= 0.95f;
                }

                // While dragged, the ring eases to 0.3. After release it grows by its excess over
                // 0.29 at 10 per second, accelerating until it reaches 1, where Draw makes it
                // transparent.
                if (dragged)
                    selection.Scale += (0.3f - selection.Scale) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 5;
                else if (selection.Scale < 1)
                    selection.Scale += (selection.Scale - 0.29f) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 10;

                Repulse();

                Attract();

                Constrain();

                // Integrates the forces added above over the frame's elapsed seconds.
                position += velocity * (float)GameServices.time.ElapsedGameTime.TotalSeconds;

                UpdateConnections();
                UpdateOrbs();

                VisibleColor();
            }
        }

        protected void UpdateConnections()
        {
            if (potentialConnection != null)
                potentialConnection.Update();

            if (outConnection != null)
                outConnection.Update();

            if (dyingConnection != null)
                dyingConnection.Update();
        }

        protected void UpdateOrbs()
        {
            for (int i = 0; i < 4; i++)
            {
                if (active && showOrbs)
                {
                    // Orb i is full when 2i < level - 1 and half when equal: level 5 gives full,
                    // full, half, empty, and level 8 gives four full orbs.
                    if (i * 2 < R - 1)
                        orbsR[i].Update(1);
                    else if (i * 2 == R - 1)
                        orbsR[i].Update(0.5f);
                    else
                        orbsR[i].Update(0);

                    if (i * 2 < G - 1)
                        orbsG[i].Update(1);
                    else if (i * 2 == G - 1)
                        orbsG[i].Update(0.5f);
                    else
                        orbsG[i].Update(0);

                    if (i * 2 < B - 1)
                        orbsB[i].Update(1);
                    else if (i * 2 == B - 1)
                        orbsB[i].Update(0.5f);
                    else
                        orbsB[i].Update(0);
                }
                else
                {
                    // Inactive nodes, and nodes with orbs hidden, drive all orbs to 0.
                    orbsR[i].Update(0);
                    orbsG[i].Update(0);
                    orbsB[i].Update(0);
                }
            }
        }

        protected virtual void VisibleColor()
        {
            // Eases toward the integer level at rate 3 per second times frame time.
            visibleR += (R - visibleR) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
            visibleG += (G - visibleG) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;
            visibleB += (B - visibleB) * (float)GameServices.time.ElapsedGameTime.TotalSeconds * 3;

            // The 0.5 floor keeps a zero channel faintly lit at 0.5 / 8 intensity.
            visibleR = Math.Max(visibleR, 0.5f);
            visibleG = Math.Max(visibleG, 0.5f);
            visibleB = Math.Max(visibleB, 0.5f);
        }

        public virtual void DrawGlare()
        {
            glare.Position = position;

            // Ends the batch already begun by the caller and restarts it with additive blending,
            // so the glare adds light.
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, SamplerState.LinearClamp,
                    DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));

            // Glare position is offset by both background layers. Goal later resets size for its
            // shockwave.
            GameInterface.glareColor.Parameters["position"].SetValue(position + background1Position);
            GameInterface.glareColor.Parameters["position2"].SetValue(position + background2Position);
            GameInterface.glareColor.Parameters["lightColor"].SetValue(
                new Vector4(this.Color.R / 256f, this.Color.G / 256f, this.Color.B / 256f, 0));
            GameInterface.glareColor.Parameters["size"].SetValue(700);
            GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();

            glare.Draw();
        }

        public virtual void Draw()
        {
            graphics.Position = position;
            highlight.Position = position;
            selection.Position = position;

            // The symbol is drawn with alpha blending. The batch then switches to additive and
            // stays that way on return, so subclasses drawing after base.Draw add light.
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp,
                    DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));

            graphics.Draw(new Color(visibleR / 8f, visibleG / 8f, visibleB / 8f));

            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, SamplerState.LinearClamp,
                    DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));

            Random random = new Random();
            // Flicker is a random factor from 0.70 to 0.99 each frame and scales both the ring's
            // color and its alpha.
            float flicker = random.Next(70, 100) * 0.01f;

            // Opacity is 1 - scale: the held scale of 0.3 gives 0.7, and the ring fades to nothing
            // as it grows to 1.
            selection.Draw(new Color(visibleR * (1 - selection.Scale) * flicker / 8f, visibleG * (1 - selection.Scale) * flicker / 8f,
                                visibleB * (1 - selection.Scale) * flicker / 8f, (1 - selection.Scale) * flicker));


            if (active)
                highlight.Draw();

            foreach (ColorOrb orb in orbsR)
                orb.Draw();

            foreach (ColorOrb orb in orbsG)
                orb.Draw();

            foreach (ColorOrb orb in orbsB)
                orb.Draw();
        }
    }
}
