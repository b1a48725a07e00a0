/*
 * Sets up a 1280x720 window with vertical sync, multisampling and a variable time step, and
 * records each distinct width/height pair the default adapter supports. All per-frame work is
 * handed to GameInterface. LoadContent publishes the content manager, sprite batch and starting
 * resolution through GameServices before GameInterface.Init runs, so those shared fields are
 * filled before the interface first reads them. Update stores the frame's GameTime in
 * GameServices.time ahead of GameInterface.Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ColorAssembler
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Distinct display sizes as (width, height), filled in Initialize and null before it;
        /// Options indexes into this list.
        /// </summary>
        public List<Vector2> supportedResolutions;       
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }
        protected override void Initialize()
        {
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.SynchronizeWithVerticalRetrace = true;
            graphics.PreferMultiSampling = true;
            graphics.ApplyChanges();
            IsMouseVisible = true;
            IsFixedTimeStep = false;
            supportedResolutions = new List<Vector2>();
            // The adapter can list the same size several times with different formats, so the
            // Contains check keeps one entry per size, in adapter order.
            foreach(DisplayMode i in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                if (!supportedResolutions.Contains(new Vector2(i.Width, i.Height)))
                {
                    supportedResolutions.Add(new Vector2(i.Width, i.Height));
                }
            }
            base.Initialize();
        }
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            GameServices.content = Content;
            GameServices.spriteBatch = spriteBatch;
            GameServices.resolution = new Vector2(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
            GameInterface.Init(this); //Initialize game interface
        }
        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Set before GameInterface.Update so code that reads GameServices.time, such as the
            // Options timers, sees this frame's elapsed time.
            GameServices.time = gameTime;
            GameInterface.Update(); //Update game interface
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(0,0,0));
            GameInterface.Draw(); //Draw game interface
            base.Draw(gameTime);
        }
    }    
}
