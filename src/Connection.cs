/*
 * Models a link between two items as a particle line with three states: potential after
 * construction, established after Establish, and dying after Break on a non-permanent link.
 * Establish registers the link as the origin's outConnection and in the target's connections list.
 * Break undoes that and parks the link in the origin's dyingConnection until Update's fade
 * completes and Delete clears it. Update must run each frame before Draw: it advances shining and
 * timer and places the particles, which Draw then colors from the origin's visible color.
 * Permanent links add a second, wavy particle line and refuse Break.
 */
namespace ColorAssembler
{
    #region using statements

    using System;
    using System.Collections.Generic;

    using Microsoft.Xna.Framework;

    #endregion

    /// <summary>
    /// The connection between 2 items
    /// </summary>
    internal class Connection
    {
        #region Fields

        // employed sides
        public Item origin;
        public Item target;

        // connection type
        private bool potential;
        /// <summary>
        /// Set by Establish. When true, Break only plays the denied sound.
        /// </summary>
        private bool permanent;
        private bool dying;

        /// <summary>
        /// Main line of 25 sprites, created by the first constructor.
        /// </summary>
        private List<Sprite> particles;
        /// <summary>
        /// Second line of 30 sprites, filled only by Establish(true).
        /// </summary>
        private List<Sprite> permanentParticles;

        /// <summary>
        /// Milliseconds that advance only while the origin is active. Only its value modulo 500 is
        /// used.
        /// </summary>
        private float timer;
        /// <summary>
        /// Count of particles lit from the origin end. It is 0 while potential, grows to about 35
        /// once established, and counts up to 60 while dying.
        /// </summary>
        private float shining;

        // whether to flicker
        public bool flickerTrigger;
        #endregion

        #region Initialization

        /// <summary>
        /// Initialize new connection
        /// </summary>
        /// <param name="origin">Origin item</param>
        /// <param name="target">Target item</param>
        public Connection(Item origin, Item target)
        {
            this.origin = origin;
            this.target = target;
            this.potential = true;

            this.particles = new List<Sprite>();
            this.permanentParticles = new List<Sprite>();

            for (int i = 0; i < 25; i++)
            {
                var tmp = new Sprite(GameInterface.content);
                tmp.ChangeContent("Particle3");
                this.particles.Add(tmp);
            }
        }

        /// <summary>
        /// Initialize new connection without sprites
        /// </summary>
        /// <param name="origin">Origin item</param>
        /// <param name="target">Target item</param>
        /// <param name="noSprites">True to skip sprites</param>
        public Connection(Item origin, Item target, bool noSprites)
        {
            // The flag's value is not read; choosing this overload is what skips the 25 main-line
            // sprites. Update and Draw then loop over empty lists, unless Establish(true) later
            // adds the permanent line.
            this.origin = origin;
            this.target = target;
            this.potential = true;

            this.particles = new List<Sprite>();
            this.permanentParticles = new List<Sprite>();
        }

        /// <summary>
        /// Establish connection between origin and target
        /// </summary>
        /// <param name="permanent">True, if connection cannot be removed</param>
        public void Establish(bool permanent)
        {
            this.potential = false;
            // The origin holds a single outgoing link, while the target collects every incoming
            // one in a list.
            this.origin.outConnection = this;
            this.target.connections.Add(this);

            this.permanent = permanent;
            if (permanent)
            {
                for (int i = 0; i < 30; i++)
                {
                    var tmp = new Sprite(GameInterface.content);
                    tmp.ChangeContent("Particle2");
                    this.permanentParticles.Add(tmp);
                }
            }

            // Skips the connect sound while a level is being set up.
            if (!Levels.initializing)
            {
                GameInterface.PlaySound(GameInterface.soundConnect);
            }
        }

        /// <summary>
        /// Break this connection
        /// </summary>
        public void Break()
        {
            if (!this.permanent)
            {
                this.origin.outConnection = null;
                this.target.connections.Remove(this);
                // The link stays reachable through the origin so it can fade out. shining is reset
                // to 0 so the fade timing restarts.
                this.origin.dyingConnection = this;
                this.dying = true;
                this.shining = 0;

                GameInterface.PlaySound(GameInterface.soundDisconnect);
            }
            else
            {
                GameInterface.PlaySound(GameInterface.soundDenied);
            }
        }

        /// <summary>
        /// Delete this connection
        /// </summary>
        public void Delete()
        {
            // Only clears the origin's reference; the link is already detached from both items.
            this.origin.dyingConnection = null;
        }
        #endregion

        #region Update and draw

        /// <summary>
        /// Is this connection in focus?
        /// </summary>
        /// <returns>True if focused</returns>
        public bool IsFocused()
        {
            // Projects the cursor onto the segment as a fraction t, then clamps t to [0,1] to find
            // the nearest point. E.g. origin (0,0), target (100,0), cursor (50,10): t is 0.5, the
            // point is (50,0), the distance is 10, so the link is focused. If both items share a
            // position, t is NaN, no comparison holds, and the method returns false.
            float t = Vector2.Dot(MouseController.MousePosition - this.origin.position, this.target.position - this.origin.position) / Vector2.Dot(this.target.position - this.origin.position, this.target.position - this.origin.position);
            if (t < 0)
            {
                t = 0;
            }

            if (t > 1)
            {
                t = 1;
            }

            Vector2 closestPoint = this.origin.position + (t * (this.target.position - this.origin.position));

            return Vector2.Distance(closestPoint, MouseController.MousePosition) < 15;
        }

        /// <summary>
        /// Update this connection
        /// </summary>
        public void Update()
        {
            int i = 0;

            // At 1/20 of elapsed milliseconds, shining gains 50 units per second. A dying link
            // therefore reaches 60 and calls Delete 1.2 s after Break.
            if (this.potential)
            {
                this.shining = 0;
            }
            else if (this.dying)
            {
                this.shining += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds / 20;
                if (this.shining >= 60)
                {
                    this.Delete();
                }
            }
            else
            {
                // Growth stops at the first frame past 35, which is beyond the 25 particles, so
                // the whole line ends up lit.
                if (this.shining < 35)
                {
                    this.shining += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds / 20;
                }
            }

            // While the origin is inactive the timer freezes, so the particles stop drifting and
            // the end fades hold still.
            if (this.origin.active)
            {
                this.timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
            }

            foreach (var connectionParticle in this.particles)
            {
                // Drift is at most 500/12500 = 1/25 of the line, one slot, so the row steps
                // forward one slot every 500 ms.
                connectionParticle.Position = this.origin.position + (this.target.position - this.origin.position) * i / 25.0f + ((this.timer % 500) * (this.target.position - this.origin.position) / 12500);
                connectionParticle.Rotation = (float)Math.Atan2(this.target.position.Y - this.origin.position.Y, this.target.position.X - this.origin.position.X);
                i++;
            }

            i = 0;
            foreach (var particle in this.permanentParticles)
            {
                // Same scheme for the permanent line, with 30 slots and at most 1/30 of drift.
                particle.Position = this.origin.position + (this.target.position - this.origin.position) * i / 30.0f + ((this.timer % 500) * (this.target.position - this.origin.position) / 15000);

                Vector2 v = this.target.position - this.origin.position;
                v.Normalize();
                // d is the unit vector perpendicular to the line. Each particle is pushed along it
                // by up to 15 pixels, as a sine of its remaining distance to the target, to make
                // the wave.
                Vector2 d = new Vector2(-v.Y, v.X);

                particle.Position += (float)Math.Sin(Vector2.Distance(this.target.position, particle.Position) / Vector2.Distance(this.target.position, this.origin.position) * 40f) * d * 15;

                i++;
            }
        }

        /// <summary>
        /// Draw this connection
        /// </summary>
        public void Draw()
        {
            int i = 0;
            // A new Random each Draw gives each particle a factor from 0.60 to 0.99, which
            // produces the flicker.
            var r = new Random();
            foreach (var particle in this.particles)
            {
                float random = r.Next(60, 100) * 0.01f;
                float mod = 1;
                if (i == 0)
                {
                    mod = (this.timer % 500) / 500;
                }
                else if (i == 24)
                {
                    mod = 1 - ((this.timer % 500) / 500);
                }

                if (!this.dying)
                {
                    // The particle whose slot contains shining is the bright head of the growing
                    // line; it adds 4 to each visible component before dividing by 8.
                    if (i < this.shining && i + 1 > this.shining)
                    {
                        particle.Draw(new Color((this.origin.visibleR + 4f) / 8 * mod, (this.origin.visibleG + 4f) / 8 * mod, (this.origin.visibleB + 4f) / 8 * mod, mod));
                    }
                    else if (i < this.shining)
                    {
                        // && binds tighter than ||. Flicker applies when the cursor is on a
                        // non-permanent line but on neither item, or at any time flickerTrigger is
                        // set, even on permanent links.
                        if (this.IsFocused() && !this.origin.IsFocused() && !this.target.IsFocused() && !this.permanent || this.flickerTrigger)
                        {
                            particle.Draw(new Color(this.origin.visibleR / 8 * mod * random, this.origin.visibleG / 8 * mod * random, this.origin.visibleB / 8 * mod * random, mod * random));
                        }
                        else
                        {
                            particle.Draw(new Color(this.origin.visibleR / 8 * mod, this.origin.visibleG / 8 * mod, this.origin.visibleB / 8 * mod, mod));
                        }
                    }
                    else
                    {
                        // Particles not yet lit are drawn at half the lit brightness (divided by
                        // 16), with flicker.
                        particle.Draw(new Color(this.origin.visibleR / 16 * mod * random, this.origin.visibleG / 16 * mod * random, this.origin.visibleB / 16 * mod * random, mod * random));
                    }
                }
                else
                {
                    // A dying link's factor is random minus shining/60. It shrinks as shining
                    // climbs toward 60, fading the whole line.
                    particle.Draw(new Color(this.origin.visibleR / 8 * mod * (random - (this.shining / 60)), this.origin.visibleG / 8 * mod * (random - (this.shining / 60)), this.origin.visibleB / 8 * mod * (random - (this.shining / 60)), mod * (random - (this.shining / 60))));
                }

                i++;
            }

            i = 0;
            foreach (var particle in this.permanentParticles)
            {
                float mod = 1;
                if (i == 0)
                {
                    mod = (this.timer % 500) / 500;
                }
                else if (i == 29)
                {
                    mod = 1 - ((this.timer % 500) / 500);
                }

                // Permanent particles are steady, with no flicker, and only the end particles
                // fade.
                particle.Draw(new Color(this.origin.visibleR / 8 * mod, this.origin.visibleG / 8 * mod, this.origin.visibleB / 8 * mod, mod));

                i++;
            }
        }
        #endregion
    }
}
