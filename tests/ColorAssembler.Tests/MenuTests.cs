/*
 * Clicks through the main menu with real pointer events at 1920 x 1080 layout points and checks
 * which screen each button opens. Each test starts a fresh game and returns to the menu first.
 * Press waits ten 300 ms frames so the panels finish sliding before the next click. Buttons on a
 * sub-screen are given as offsets from that panel's position, so they follow the panel wherever it
 * rests.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ColorAssembler.Tests
{
    [Collection("game")]
    public class MenuTests
    {
        readonly GameFixture fixture;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Start();
            fixture.Run(() => GameInterface.ReturnToMenu());
        }

        MainMenu Menu { get { return GameInterface.mainMenu; } }

        [Fact]
        public void MainMenuButtonsOpenTheirScreensAndEachBackButtonReturns()
        {
            // Main menu buttons sit on row y 600: levels at x 1260, options at 960, exit at 660.
            fixture.Press(new Vector2(1260, 600));
            Assert.Equal(MainMenu.mode.LEVELS, Menu.screen);
            fixture.Press(Menu.levelSelect.position + new Vector2(200, 350));
            Assert.Equal(MainMenu.mode.MAIN, Menu.screen);

            fixture.Press(new Vector2(960, 600));
            Assert.Equal(MainMenu.mode.OPTIONS, Menu.screen);
            fixture.Press(Menu.options.position + new Vector2(150, 250));
            Assert.Equal(MainMenu.mode.MAIN, Menu.screen);

            fixture.Press(new Vector2(660, 600));
            Assert.Equal(MainMenu.mode.EXIT, Menu.screen);
            fixture.Press(Menu.exit.position + new Vector2(1160, 600));
            Assert.Equal(MainMenu.mode.MAIN, Menu.screen);
            // Backing out of the exit screen must not end the game.
            Assert.False(fixture.Exited);
        }

        [Fact]
        public void TheExitScreensExitButtonEndsTheGame()
        {
            fixture.Press(new Vector2(660, 600));
            // Click is enough here because the game ends; WaitForExit returns once game.Run has
            // returned on the fixture's thread.
            fixture.Click(Menu.exit.position + new Vector2(760, 600));

            Assert.True(fixture.WaitForExit(5000));
        }

        [Fact]
        public void CreditsOpenFromTheOptionsScrollAndReturnToThem()
        {
            fixture.Press(new Vector2(960, 600));
            fixture.Press(Menu.options.position + new Vector2(150, 550));
            Assert.Equal(MainMenu.mode.CREDITS, Menu.screen);
            // The credits have already scrolled past 100 during the 3 s the press waits.
            Assert.True(GameFixture.Field<float>(Menu.credits, "scroll") > 100);

            fixture.Press(Menu.credits.position + new Vector2(1770, 250));
            Assert.Equal(MainMenu.mode.OPTIONS, Menu.screen);
        }

        [Fact]
        public void LevelSelectTintsLinksAndStartsOnlyUnlockedLevels()
        {
            fixture.Run(() =>
            {
                // ReturnToMenu rebuilds the level select, so the new unlock and finished levels
                // show in its buttons.
                GameInterface.unlockedLevel = 3;
                GameInterface.finishedLevels.AddRange(new byte[] { 0, 1 });
                GameInterface.ReturnToMenu();
            });
            var levels = GameFixture.Field<List<Button>>(Menu.levelSelect, "levels");
            Assert.Equal(28, levels.Count);
            for (int i = 0; i < 28; i++)
            {
                var tint = levels[i].glareColor;
                // Levels 0 and 1 are finished, levels 2 and 3 are unlocked but not finished, and
                // the rest are locked.
                if (i < 2)
                    Assert.True(tint.G >= 150 && tint.R < 100 && tint.B < 100, "finished levels are green");
                else if (i <= 3)
                    Assert.True(tint.B >= 200 && tint.R < 100, "unlocked levels are blue");
                else
                    Assert.True(tint.R >= 150 && tint.G < 100 && tint.B < 100, "locked levels are red");
                // Levels 0 to 2 are linked to the next level. Level 3 and every locked level link
                // to nothing.
                Assert.Same(i < 3 ? levels[i + 1] : null, GameFixture.Field<Button>(levels[i], "connectedTo"));
            }

            fixture.Press(new Vector2(1260, 600));
            fixture.Click(levels[4].position);
            // A locked level can't be selected, so selectedLevel stays -1.
            Assert.Equal(-1, GameFixture.Field<int>(Menu.levelSelect, "selectedLevel"));

            fixture.Click(levels[2].position);
            fixture.Run(() =>
            {
                float left = GameFixture.Field<float>(Menu.levelSelect, "startTimer");
                Assert.True(left < 1000 && left > 0);
                // The music fades as 5/7 times the time left out of 1000 ms before the level
                // starts.
                Assert.Equal(5 / 7f * left / 1000, MediaPlayer.Volume, 3);
            });
            Assert.Equal(GameInterface.GameState.MENU, GameInterface.state);
            // 70 frames of 16 ms is 1120 ms, past the 1000 ms start timer.
            fixture.Frames(70);

            Assert.Equal(GameInterface.GameState.STAGE, GameInterface.state);
            var goal = GameInterface.gameWorld.items[3];
            Assert.Equal(new[] { 4, 2, 6 }, new[] { goal.R, goal.G, goal.B });
        }
    }
}
