/*
 * Writes settings and progress in one run, then restarts on the same HOME to check what the next
 * run starts with.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace ColorAssembler.Tests
{
    [Collection("game")]
    public class SettingsTests
    {
        readonly GameFixture fixture;

        public SettingsTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Start();
        }

        [Fact]
        public void WhatOneRunSavesTheNextStartsWithAndAnUnlockedLevelOpensTheMenu()
        {
            fixture.Run(() =>
            {
                // Only the later assertions show what these arguments set: a windowed 1280 x 720
                // mode, antialiasing off and vsync on.
                GameInterface.ChangeGraphics(new Vector2(1280, 720), false, false, true);
                GameInterface.soundVolume = 2;
                GameInterface.MusicVolume = 6;
                GameInterface.SaveSettings();
                GameInterface.unlockedLevel = 4;
                GameInterface.finishedLevels.Add(2);
                GameInterface.SaveProgress();
            });

            // Start(false) keeps HOME, so the new game reads the files just written.
            fixture.Start(false);

            Assert.Equal(new Vector2(1280, 720), GameServices.resolution);
            Assert.False(GameInterface.fullscreen);
            Assert.False(GameInterface.antialiasing);
            Assert.True(GameInterface.vsync);
            Assert.Equal(2, GameInterface.soundVolume);
            Assert.Equal(6, GameInterface.MusicVolume);
            Assert.Equal(4, GameInterface.unlockedLevel);
            Assert.Equal(new byte[] { 2 }, GameInterface.finishedLevels);
            // With a level unlocked, the game opens on the menu.
            Assert.Equal(GameInterface.GameState.MENU, GameInterface.state);
        }

        [Fact]
        public void AMissingOrUnreadableSettingFallsBackToItsDefault()
        {
            // resolutionX and soundVolume are not numbers, antialiasing is neither True nor False,
            // and musicVolume is missing.
            File.WriteAllLines(Path.Combine(fixture.Saves, "settings.txt"),
                new[] { "resolutionX=wide", "resolutionY=720", "fullscreen=True", "antialiasing=yes", "vsync=True", "soundVolume=2x" });

            fixture.Start(false);

            // The unreadable width falls back to its default, which gives 1280 with the saved
            // height of 720.
            Assert.Equal(new Vector2(1280, 720), GameServices.resolution);
            Assert.True(GameInterface.fullscreen);
            Assert.False(GameInterface.antialiasing);
            Assert.True(GameInterface.vsync);
            // An unreadable sound volume and a missing music volume both fall back to 5.
            Assert.Equal(5, GameInterface.soundVolume);
            Assert.Equal(5, GameInterface.MusicVolume);
        }
    }
}
