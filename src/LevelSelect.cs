/*
 * Builds the level-select screen: one button per entry in Levels.startingItems, coloured by
 * whether the level is finished, unlocked or locked, with each unlocked button linked to the one
 * before it through Connect. Update waits for a click on an unlocked level, then counts startTimer
 * down from 1000 ms while fading the music, and starts that level once the timer goes below zero.
 * Draw lays the buttons out in rows of 14 that alternate direction, splits them between an upper
 * pass (first 42) and a lower pass, then draws a fade overlay driven by the same timer. MainMenu
 * moves position each frame to slide this screen in and out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace ColorAssembler
{
    class LevelSelect
    {
        List<Button> levels;
        Button back;
        Button next;
        Button previous;
        public Vector2 position;
        int selectedLevel;

        float startTimer;

        Sprite fadeScreen;

        public LevelSelect()
        {
            // Starts one screen width (1920) to the right of the main menu, which is where
            // MainMenu eases it back to in MAIN mode.
            position = new Vector2(1920, 0);
            CreateLevelButtons();
            // All three arrow buttons share one source rectangle and differ only by rotation; Draw
            // overwrites their positions every frame.
            back = new Button(new Rectangle(630, 0, 200, 200), position + new Vector2(250, 600), 700, new Color(77,213,17));

            next = new Button(new Rectangle(630, 0, 200, 200), position + new Vector2(250, 600), 700, new Color(77, 213, 17));

            previous = new Button(new Rectangle(630, 0, 200, 200), position + new Vector2(250, 600), 700, new Color(77, 213, 17));

            // Radians: a half turn, a quarter turn and three quarters of a turn.
            back.rotation = (float)Math.PI;
            next.rotation = (float)Math.PI / 2;
            previous.rotation = 3 * (float)Math.PI / 2;

            fadeScreen = new Sprite(GameInterface.content);
            fadeScreen.ChangeContent("Fade");
            fadeScreen.Position = new Vector2(960, 540);
        }

        public void CreateLevelButtons()
        {
            // Rebuilds the list from scratch, so calling this again (MainMenu.Refresh) picks up
            // newly finished or unlocked levels, with fresh random colours.
            levels = new List<Button>();

            Random rand = new Random();

            for (int i = 0; i < Levels.startingItems.Count; i++)
            {
                Button newLevel;

                Color color;

                // Finished levels get a green-dominant colour (green 150–249), unlocked ones a
                // blue-dominant colour (blue 200–249), locked ones a red-dominant colour (red
                // 150–249).
                if (GameInterface.finishedLevels.Contains((byte)i))
                    color = new Color(rand.Next(100), 150 + rand.Next(100), rand.Next(100));
                else if (i <= GameInterface.unlockedLevel)
                    color = new Color(50 + rand.Next(50), 150 + rand.Next(50), 200 + rand.Next(50));
                else
                    color = new Color(150 + rand.Next(100), rand.Next(100), rand.Next(100));

                newLevel = new Button(new Rectangle(0, 210, 100, 100), position + new Vector2(0, 0), 350, color, i + 1);

                // Buttons are added in index order, so levels[i - 1] already exists; the i != 0
                // check keeps the first button from indexing -1.
                if (i <= GameInterface.unlockedLevel && i != 0)
                    levels[i - 1].Connect(newLevel);

                levels.Add(newLevel);
                // Puts the screen back into its idle state: no level chosen and a full 1000 ms
                // countdown.
                selectedLevel = -1;
                startTimer = 1000;
            }
        }

        public void Update()
        {
            // A negative selectedLevel means no level has been chosen yet.
            if (selectedLevel < 0)
            {
                int index = 0;
                foreach (Button level in levels)
                {
                    // Every button is updated, but a click counts only on an unlocked index; if
                    // several report true in one frame, the last one wins.
                    if (level.Update() && index <= GameInterface.unlockedLevel)
                        selectedLevel = index;
                    index++;
                }

                if (back.Update())
                    GameInterface.mainMenu.screen = MainMenu.mode.MAIN;

            }
            else
            {
                foreach (Button level in levels)
                    level.UpdateConnection();

                // Volume falls linearly from MusicVolume / 7 to 0; for example, at startTimer 500
                // it is half that. At about 16.7 ms per frame, the countdown lasts roughly 60
                // frames.
                startTimer -= (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
                MediaPlayer.Volume = GameInterface.MusicVolume / 7f * (startTimer / 1000);

                // Passes the zero-based index, while the button shows i + 1.
                if (startTimer < 0)
                    GameInterface.CreateNewGame(selectedLevel);
            }
        }

        public void Draw(bool upper)
        {
            int index = 0;
            foreach (Button level in levels)
            {
                // The upper pass draws indices 0–41 and the lower pass draws 42 and above.
                if (upper && index < 42 || !upper && index >= 42)
                {
                    // Even rows run left to right from x = 360, odd rows right to left from 1760,
                    // with x scaled by aspectRatio. For y: odd indices drop 150, each row adds
                    // 300, and the lower pass adds 180. Example: index 15 gives x = 1660 and y =
                    // 165 + 150 + 300 = 615.
                    level.position = position + new Vector2(
                        (index / 14 % 2 == 0 ? (360 + (100 * (index % 14))) : 1760 - (100 * (index % 14)))
                        * GameServices.aspectRatio, 165 + 150 * (index%2) + 300 * (index / 14) + 180 * (index / 42));
                    level.Draw(level.glareColor);
                }
                index++;
            }

            if (upper)
            {
                back.position = position + new Vector2(200 * GameServices.aspectRatio, 350);
                next.position = position + new Vector2(200 * GameServices.aspectRatio, 600);

                back.Draw();
            }
            else
            {
                previous.position = position + new Vector2(200 * GameServices.aspectRatio, 1330);
            }

            // The opacity is 0 while idle (startTimer 1000) and climbs to 1 as the countdown ends.
            // The batch is reopened in alpha-blended mode for the overlay, then restored to the
            // Immediate Additive state the caller draws in.
            float fadeOpacity = (1000 - startTimer) / 1000;
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
            fadeScreen.Draw(new Color(fadeOpacity, fadeOpacity, fadeOpacity, fadeOpacity));
            GameServices.spriteBatch.End();
            GameServices.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(GameInterface.resolutionScale));
        }
    }
}
