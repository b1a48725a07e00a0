/*
 * Runs one puzzle level: it builds the level's item list from Levels with the goal appended last,
 * lets the player drag items to make connections, and each frame updates every item and checks
 * whether the goal's first incoming connection comes from an item of the goal's color. Win starts
 * a fade to black, and when that completes NextLevel saves progress and swaps
 * GameInterface.gameWorld for a new GameWorld that reuses the same goal object, or returns to the
 * menu after the last level. Escape toggles a half-dimmed pause menu with exit and continue
 * buttons. FindSolutions brute-forces every assignment of outgoing connections. Draw layers
 * glares, items, connections, the fade overlay and the goal, restarting the sprite batch between
 * stages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace ColorAssembler
{
    class GameWorld
    {
        /// <summary>
        /// Same list object as Levels.startingItems[level], with the goal added at the end; Draw
        /// and FindSolutions rely on the goal being the last element.
        /// </summary>
        public List<Item> items;
        /// <summary>
        /// Item picked up by the last left press, or null; cleared on release or when Escape
        /// toggles the menu.
        /// </summary>
        Item dragged;
        int level;

        Goal goal;
        Sprite tutorial;
        Sprite tutorial2;
        Sprite tutorial3;
        Sprite tutorial4;
        Sprite fadeScreen;

        public Texture2D background;
        public Texture2D background2;
        public Vector2 backgroundPosition;
        public Vector2 background2Position;

        public bool victory;
        /// <summary>
        /// Milliseconds since this world was created; drives background drift and the tutorial
        /// animations.
        /// </summary>
        float timer;
        /// <summary>
        /// Milliseconds spent on this level, used to unlock the next level after ten minutes.
        /// </summary>
        float unlockTimer;
        /// <summary>
        /// Opacity of the full-screen fade overlay, 0 clear to 1 black; starts at 1 so every level
        /// fades in.
        /// </summary>
        float fadeOpacity;
        /// <summary>
        /// Opacity of the pause buttons, rising while the menu is open and falling otherwise.
        /// </summary>
        float buttonOpacity;
        /// <summary>
        /// Set by Win; fades to black and then advances the level.
        /// </summary>
        public bool fade;
        /// <summary>
        /// True only when the goal was created for this world rather than carried over, which makes
        /// Draw put the goal under the fade overlay.
        /// </summary>
        bool firstFade;
        bool menuFade;
        /// <summary>
        /// Fading out to the menu; takes precedence over fade and menuFade in Update.
        /// </summary>
        bool exitFade;

        Button exitButton;
        Button continueButton;
        /// <summary>
        /// Multiplies the level 4 tutorial animation periods; 1 keeps them at 2000 and 3500 ms.
        /// </summary>
        float tutorialSpeed;

        /// <summary>
        /// One digit per non-goal item for FindSolutions, each an index into its inputs list where
        /// 0 means no connection; advanced like an odometer.
        /// </summary>
        int[] connections;

        /// <summary>
        /// Passing the previous level's goal keeps the same goal object on screen across the
        /// transition; it only gets the new target color and an empty connection list.
        /// </summary>
        public GameWorld(int level, Goal oldGoal)
        {
            Levels.Init();
            items = Levels.startingItems[level];

            if (oldGoal == null)
            {
                goal = Levels.target[level];
                items.Add(goal);
                firstFade = true;
            }
            else
            {
                items.Add(oldGoal);
                goal = oldGoal;
                // Only the color is copied from the target; position and other state of the
                // carried-over goal stay as they were.
                goal.R = Levels.target[level].R;
                goal.G = Levels.target[level].G;
                goal.B = Levels.target[level].B;
                // Connections from the previous level's items are dropped so CheckVictory does not
                // see them.
                goal.connections = new List<Connection>();
            }

            this.level = level;

            fadeScreen = new Sprite(GameInterface.content);
            fadeScreen.ChangeContent("Fade");
            fadeScreen.Position = new Vector2(960, 540);
            fadeOpacity = 1;

            ChooseBackground();

            // Level 0 shows four glare sprites 150 units apart horizontally, scaled by the aspect
            // ratio, which Draw pulses in sequence.
            if (level == 0)
            {
                tutorial = new Sprite(GameInterface.content);
                tutorial2 = new Sprite(GameInterface.content);
                tutorial3 = new Sprite(GameInterface.content);
                tutorial4 = new Sprite(GameInterface.content);

                tutorial.ChangeContent("Glare");
                tutorial2.ChangeContent("Glare");
                tutorial3.ChangeContent("Glare");
                tutorial4.ChangeContent("Glare");

                tutorial.Scale = 0.5f;
                tutorial2.Scale = 0.5f;
                tutorial3.Scale = 0.5f;
                tutorial4.Scale = 0.5f;

                tutorial.Position = new Vector2(760 * GameServices.aspectRatio, 540);
                tutorial2.Position = new Vector2(910 * GameServices.aspectRatio, 540);
                tutorial3.Position = new Vector2(1060 * GameServices.aspectRatio, 540);
                tutorial4.Position = new Vector2(1210 * GameServices.aspectRatio, 540);
            }
            // Level 4 uses two selection sprites whose position and scale Draw sets each frame.
            if (level == 4)
            {
                tutorial = new Sprite(GameInterface.content);
                tutorial2 = new Sprite(GameInterface.content);
                tutorial.ChangeContent("Selection");
                tutorial2.ChangeContent("Selection");
            }
            exitButton = new Button(new Rectangle(0, 0, 200, 200), new Vector2(760 * GameServices.aspectRatio, 600), 0, new Color(255, 77, 0));
            continueButton = new Button(new Rectangle(630,0,200,200), new Vector2(1160 * GameServices.aspectRatio, 600), 0, new Color(77, 213, 17));
            tutorialSpeed = 1;
            // The goal was appended to this same list above, so Count-1 is the number of non-goal
            // items, one digit each for FindSolutions.
            connections = new int[Levels.startingItems[level].Count-1];
        }

        /// <summary>
        /// Picks two background textures from different pairs: if the first is Background1 or 2,
        /// the +2 moves the second into 3 or 4, otherwise the second is 1 or 2, so they never
        /// match. For example rolls 2 and 1 give Background2 and Background3.
        /// </summary>
        void ChooseBackground()
        { 
            Random random = new Random();
            int bckg = random.Next(4)+1;
            int bckg2 = random.Next(2)+1;
            if (bckg < 3)
            { bckg2 += 2; }
            background = GameInterface.content.Load<Texture2D>("Background" + bckg);
            background2 = GameInterface.content.Load<Texture2D>("Background" + bckg2);
            // The second Random is seeded with the millisecond component of total game time and
            // gives horizontal offsets in 0 to 1919.
            random = new Random(GameServices.time.TotalGameTime.Milliseconds);
            backgroundPosition = new Vector2(random.Next(1920), 0);
            background2Position = new Vector2(random.Next(1920), 0);
        }

        /// <summary>
        /// Victory needs the goal to have at least one connection whose first entry's origin
        /// matches the goal's color, and is held false while the win fade runs so it does not
        /// retrigger.
        /// </summary>
        public void CheckVictory()
        {
            victory = goal.connections.Count > 0 && goal.connections[0].origin.SameColors(goal) && !fade;
        }

        /// <summary>
        /// Clears firstFade so Draw keeps the goal above the overlay while the screen goes dark.
        /// </summary>
        public void Win()
        {
            fade = true;
            victory = false;
            firstFade = false;
            GameInterface.PlaySound(GameInterface.soundSolve);
        }

        /// <summary>
        /// Called from Update when the win fade reaches full black.
        /// </summary>
        void NextLevel()
        {
            if (GameInterface.unlockedLevel < level + 1)
            {
                GameInterface.unlockedLevel = level + 1;
            }
            // finishedLevels stores level numbers as bytes, and the Contains check avoids
            // duplicates when a level is replayed.
            if (!GameInterface.finishedLevels.Contains((byte)level))
            {
                GameInterface.finishedLevels.Add((byte)level);
            }
            GameInterface.SaveProgress();
            if (level + 1 < Levels.startingItems.Count)
            {
                // The new world replaces this one, taking the goal with it; it starts at full fade
                // opacity and fades in.
                GameInterface.gameWorld = new GameWorld(level + 1, goal);
            }
            else
            {
                // After the last level, Update's exit branch sees fadeOpacity already at 1 and
                // returns to the menu on the next frame.
                exitFade = true;
            }
        }
        
        /// <summary>
        /// inputs holds -1 (no connection) followed by the indices of non-goal items that accept
        /// connections, and each connections digit picks one entry. A combination is rejected if a
        /// target exceeds its maxConnections, a link is not viable or points to itself; otherwise
        /// virtual connections are built and colors propagated, and the search stops when an
        /// active, unconnected, non-goal item matches the goal's color, after which the same
        /// combination is rebuilt with real connections.
        /// </summary>
        void FindSolutions()
        {
            // GameInterface.script is set for the whole search and cleared at the end.
            GameInterface.script = true;
            List<int> inputs = new List<int>() { -1 };
            foreach (Item item in items)
            {
                if (item.maxConnections > 0 && !item.Equals(goal))
                {
                    inputs.Add(items.IndexOf(item));
                }
            }
            bool found = false, end = false;
            while (!found && !end)
            {
                end = true;
                bool tooMany = false;
                // Capacities parallel inputs; slot 0, the no-connection choice, gets a large
                // capacity of 50.
                List<int> maxConnections = new List<int> { 50 };
                foreach (Item item in items)
                {
                    if (item.maxConnections > 0 && !item.Equals(goal))
                    {
                        maxConnections.Add(item.maxConnections);
                    }
                }
                // end is set when every digit is at its top value, inputs.Count-1; that last
                // combination is still tried in this pass and the loop stops afterwards.
                foreach (int connect in connections)
                {
                    if (connect != inputs.Count - 1)
                    {
                        end = false;
                        break;
                    }
                }
                if (end)
                {
                    Console.WriteLine("End");
                }
                // Each digit uses one unit of its chosen target's capacity. Example: with inputs
                // [-1, 2, 5] and item 5 allowing one connection, digits [2, 2, 0] drive slot 2 to
                // -1 and the combination is skipped.
                foreach (int connect in connections)
                {
                    maxConnections[connect]--;
                    if (maxConnections[connect] < 0)
                    {
                        tooMany = true;
                    }
                }
                if (!tooMany)
                {
                    // Existing outgoing connections are broken first so only this combination is
                    // present.
                    foreach (Item item in items)
                    {
                        if (item.outConnection != null)
                        {
                            item.outConnection.Break();
                        }
                    }
                    // The loop index serves as both item index and digit index, which holds
                    // because the goal is last in items.
                    for (int input = 0; input < items.Count - 1; input++)
                    {
                        if (inputs[connections[input]] != -1)
                        {
                            // A link needs a viable target, no self-loop, and a source without an
                            // outgoing connection.
                            if (items[input].CheckVirtualViability(items[inputs[connections[input]]]) && input != inputs[connections[input]] && items[input].outConnection == null)
                            {
                                // The third argument true marks this as a virtual trial
                                // connection.
                                new Connection(items[input], items[inputs[connections[input]]], true).Establish(false);
                            }
                            else
                            {
                                tooMany = true;
                                break;
                            }
                        }
                    }
                }
                if (!tooMany)
                {
                    // Items are updated inputs.Count times so colors can travel along chains up to
                    // that length.
                    for (int i = 0; i < inputs.Count; i++)
                    {
                        foreach (Item item in items)
                        {
                            item.Update();
                        }
                    }
                    foreach (Item item in items)
                    {
                        // A match counts only at the end of a chain: the item must be active, have
                        // no outgoing connection and not be the goal.
                        if (goal.SameColors(item) && item.outConnection == null && item.active && !item.Equals(goal))
                        {
                            found = true;
                            Console.WriteLine("Solution");
                            break;
                        }
                    }
                }
                if (found)
                {
                    foreach (Item item in items)
                    {
                        if (item.outConnection != null)
                        {
                            item.outConnection.Break();
                        }
                    }
                    // Rebuilds the winning combination without the virtual flag so it stays on the
                    // board.
                    for (int input = 0; input < items.Count - 1; input++)
                    {
                        if (inputs[connections[input]] != -1)
                        {
                            if (items[input].CheckVirtualViability(items[inputs[connections[input]]]) && input != inputs[connections[input]] && items[input].outConnection == null)
                            {
                                new Connection(items[input], items[inputs[connections[input]]]).Establish(false);
                            }
                            else
                            {
                                tooMany = true;
                                break;
                            }
                        }
                    }
                }

                // Odometer step: digit 0 increments and any digit reaching inputs.Count wraps to 0
                // and carries. With inputs.Count 3, [2, 0, 1] becomes [3, 0, 1] and then [0, 1,
                // 1].
                connections[0]++;
                // The last digit is not wrapped: it is only carried into when all lower digits
                // were at their top, which is the state the end check stops on.
                for (int x = 0; x < connections.Length - 1; x++)
                {
                    if (connections[x] >= inputs.Count)
                    {
                        connections[x] = 0;
                        connections[x + 1]++;
                    }
                }
            }
            GameInterface.script = false;
        }

        /// <summary>
        /// Rebuilds this level's items from Levels and appends the current goal, as the constructor
        /// does.
        /// </summary>
        void ReloadLevel()
        {
            Levels.Init();
            items = Levels.startingItems[level];
            items.Add(goal);
        }

        /// <summary>
        /// Handles input, item updates, the victory check, background drift, the ten-minute unlock
        /// and the fade state machine, in that order.
        /// </summary>
        public void Update()
        {
            // Dragging and breaking connections are disabled during the win fade or while the menu
            // is open.
            if (!fade && !menuFade)
            {
                if (MouseController.LeftPress())
                {
                    foreach (Item item in items)
                    {
                        if (item.IsFocused())
                        {
                            item.PickUp();
                            dragged = item;
                            break;
                        }
                    }
                    // A press that picks up no item instead breaks the first connection under the
                    // cursor.
                    if (dragged == null)
                    {
                        foreach (Item item in items)
                        {
                            if (item.outConnection != null && item.outConnection.IsFocused())
                            {
                                item.outConnection.Break();
                                break;
                            }
                        }
                    }
                }
                if (MouseController.LeftRelease() && dragged!=null)
                {
                    dragged.Drop();
                    dragged = null;
                }
            }
            // Items update every frame, even while paused or fading.
            foreach (Item item in items)
            {
                item.Update();
            }
            CheckVictory();

            timer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
            // The first background drifts right 2 units per second from its per-level position;
            // the second starts 1920 to the right and drifts left 3 per second; both shift down
            // 100. After 10 s they have moved 20 and 30 units.
            backgroundPosition = Levels.backgroundPosition[level] + new Vector2(timer * 0.002f, 100);
            background2Position = Levels.background2Position[level] + new Vector2(1920-timer*0.003f, 100);

            if (MouseController.EscapeRelease())
            {
                menuFade = !menuFade;
                // Opening or closing the menu drops a held item so none stays picked up while
                // paused.
                if (dragged != null) { dragged.Drop(); dragged = null; }
            }
            MouseController.SpaceRelease();
            unlockTimer += (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
            // 1000*60*10 ms is ten minutes; the unlock and save happen once, since unlockedLevel
            // then fails the inner check.
            if (unlockTimer > 1000 * 60 * 10)
            {
                if (GameInterface.unlockedLevel < level + 1)
                {
                    GameInterface.unlockedLevel = level + 1;
                    GameInterface.SaveProgress();
                }
            }
            
            
            if (fadeOpacity > 0)
            {
                if (menuFade || exitFade)
                {
                    // Music volume follows the overlay down: with MusicVolume 7 and fadeOpacity
                    // 0.25 the volume is 0.75.
                    MediaPlayer.Volume = (1 - fadeOpacity) * (GameInterface.MusicVolume / 7f);
                }
            }
            
            // The overlay gains 0.5 per second, so a full fade from clear takes 2 seconds, while
            // the buttons lose 1 per second.
            if (exitFade)
            {
                if (fadeOpacity < 1)
                {
                    fadeOpacity += (float)GameServices.time.ElapsedGameTime.TotalSeconds * 0.5f;
                }
                if (buttonOpacity > 0)
                {
                    buttonOpacity -= (float)GameServices.time.ElapsedGameTime.TotalSeconds;
                }
                if (fadeOpacity >= 1)
                {
                    // ReturnToMenu is reached once the overlay is fully opaque.
                    GameInterface.ReturnToMenu();
                }
            }
            else if (fade)
            {
                if (fadeOpacity < 1)
                {
                    fadeOpacity += (float)GameServices.time.ElapsedGameTime.TotalSeconds * 0.5f;
                }
                if (buttonOpacity > 0)
                {
                    buttonOpacity -= (float)GameServices.time.ElapsedGameTime.TotalSeconds;
                }
                if (fadeOpacity >= 1)
                {
                    NextLevel();
                }
            }
            else if (menuFade)
            {
                // The menu dims only to about half opacity; the step can overshoot, so it stops
                // just past 0.5.
                if (fadeOpacity < 0.5f)
                {
                    fadeOpacity += (float)GameServices.time.ElapsedGameTime.TotalSeconds * 0.5f;
                }
                if (buttonOpacity < 1)
                {
                    buttonOpacity += (float)GameServices.time.ElapsedGameTime.TotalSeconds;
                }
            }
            else
            {
                // With no fade active the overlay clears, which is also how each new level fades
                // in from its starting opacity of 1.
                if (fadeOpacity > 0)
                {
                    fadeOpacity -= (float)GameServices.time.ElapsedGameTime.TotalSeconds * 0.5f;
                }
                if (buttonOpacity > 0)
                {
                    buttonOpacity -= (float)GameServices.time.ElapsedGameTime.TotalSeconds;
                    // As the pause menu fades out, the music comes back up with the screen.
                    MediaPlayer.Volume = (1 - Math.Max(fadeOpacity, 0)) * (GameInterface.MusicVolume / 7f);
                }
            }

            // Buttons respond only once at least half visible, so they cannot be clicked while
            // hidden.
            if (buttonOpacity > 0.5f)
            {
                if (exitButton.Update())
                {
                    exitFade = true;
                }
                // Continue closes the menu; the last branch above then fades the overlay and
                // buttons away.
                if (continueButton.Update())
                {
                    menuFade = false;
                }
            }
        }

        /// <summary>
        /// Restarts the sprite batch between stages to switch sort and blend modes for the shader
        /// passes and the overlay.
        /// </summary>
        public void Draw()
        {
            // The glare shader samples both background textures as tints.
            GameInterface.glareColor.Parameters["tint"].SetValue(background);
            GameInterface.glareColor.Parameters["tint2"].SetValue(background2);

            if (tutorial != null)
            {
                // Immediate sort mode is needed so each Apply of the shader pass affects the next
                // sprite drawn.
                GameServices.spriteBatch.End();
                GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default,
                    RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
            
                if (level == 0)
                {
                    GameInterface.glareColor.Parameters["position"].SetValue(tutorial.Position + backgroundPosition);
                    GameInterface.glareColor.Parameters["position2"].SetValue(tutorial.Position + background2Position);
                    // Each glare's red channel follows a sine of time, offset by 1 radian per
                    // glare, so the four pulse one after another with a period of about 6.3
                    // seconds.
                    GameInterface.glareColor.Parameters["lightColor"].SetValue(new Vector4((float)Math.Sin(timer * 0.001), 0, 0, 0));
                    GameInterface.glareColor.Parameters["size"].SetValue(350);

                    GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();
                    tutorial.Draw();
                    GameInterface.glareColor.Parameters["position"].SetValue(tutorial2.Position + backgroundPosition);
                    GameInterface.glareColor.Parameters["position2"].SetValue(tutorial2.Position + background2Position);
                    GameInterface.glareColor.Parameters["lightColor"].SetValue(new Vector4((float)Math.Sin(timer * 0.001 - 1), 0, 0, 0));
                    GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();
                    tutorial2.Draw();
                    GameInterface.glareColor.Parameters["position"].SetValue(tutorial3.Position + backgroundPosition);
                    GameInterface.glareColor.Parameters["position2"].SetValue(tutorial3.Position + background2Position);
                    GameInterface.glareColor.Parameters["lightColor"].SetValue(new Vector4((float)Math.Sin(timer * 0.001 - 2), 0, 0, 0));
                    GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();
                    tutorial3.Draw();
                    GameInterface.glareColor.Parameters["position"].SetValue(tutorial4.Position + backgroundPosition);
                    GameInterface.glareColor.Parameters["position2"].SetValue(tutorial4.Position + background2Position);
                    GameInterface.glareColor.Parameters["lightColor"].SetValue(new Vector4((float)Math.Sin(timer * 0.001 - 3), 0, 0, 0));
                    GameInterface.glareColor.CurrentTechnique.Passes[0].Apply();
                    tutorial4.Draw();
                }
                else if (level == 4 && items[1].outConnection!=null)
                {
                    // Both sprites sit halfway between items 1 and 3 of the level list, so level 4
                    // needs at least four items.
                    tutorial.Position = items[1].position + (items[3].position - items[1].position) * 0.5f;
                    tutorial2.Position = items[1].position + (items[3].position - items[1].position) * 0.5f;
                    // Over each 2000 ms the first sprite shrinks from scale 1 to 0 while its alpha
                    // rises from 0 to 0.7; the second grows over 3500 ms and fades out from 0.35.
                    // At timer 500 the first has scale 0.75 and alpha 0.175.
                    tutorial.Scale = 1 - (timer%(2000*tutorialSpeed)) / (2000 * tutorialSpeed);
                    tutorial2.Scale = (timer % (3500 * tutorialSpeed)) / (3500 * tutorialSpeed);

                    tutorial.Draw(Color.White*(0.7f-tutorial.Scale*0.7f));
                    tutorial2.Draw(Color.White * (0.35f - tutorial2.Scale * 0.35f));
                    // flickerTrigger is on during the second half of each two-second cycle.
                    items[1].outConnection.flickerTrigger = timer % 2000 > 1000;
                }
                GameServices.spriteBatch.End();
                GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default,
                            RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
            }
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default,
                    RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));

            // All glares go down before any item so no glare covers an item.
            foreach (Item item in items)
            {
                item.DrawGlare();
            }
            foreach (Item item in items)
            {
                // The last entry, the goal, is skipped here and drawn separately below.
                if (items.IndexOf(item) < items.Count - 1)
                {
                    item.Draw();
                }
            }

            foreach (Item item in items)
            {
                if (item.potentialConnection != null)
                {
                    item.potentialConnection.Draw();
                }
                if (item.outConnection != null)
                {
                    item.outConnection.Draw();
                }
                if (item.dyingConnection != null)
                {
                    item.dyingConnection.Draw();
                }
            }

            // The goal goes under the overlay when the level first fades in, when exiting, while
            // the menu is visible, or during the final level's win fade; the second goal draw uses
            // the exact negation of this condition, so the goal is drawn once per frame.
            if (firstFade || exitFade || buttonOpacity>0 || (level >= Levels.startingItems.Count-1 && fade))
            {
                goal.Draw();
            }
            GameServices.spriteBatch.End();
            // The overlay uses alpha blending rather than additive so it can darken the scene.
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default,
                    RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
            // Every channel of the tint equals fadeOpacity, so 0 leaves the scene untouched and 1
            // draws the fade texture at full strength.
            fadeScreen.Draw(new Color(fadeOpacity, fadeOpacity, fadeOpacity, fadeOpacity));
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default,
                    RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));

            // Otherwise the goal is drawn above the overlay and stays bright while the screen
            // darkens between levels.
            if (!firstFade && !exitFade && buttonOpacity <= 0 && (level < Levels.startingItems.Count - 1 || !fade))
            {
                goal.Draw();
            }
            // Buttons are tinted by buttonOpacity and vanish at 0.
            exitButton.Draw(new Color(buttonOpacity, buttonOpacity, buttonOpacity, buttonOpacity));
            continueButton.Draw(new Color(buttonOpacity, buttonOpacity, buttonOpacity, buttonOpacity));
        }
    }
}
