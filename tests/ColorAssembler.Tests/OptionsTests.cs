/*
 * Works the options screen through its nodes: volume orbs linked into volume nodes, and window and
 * resolution nodes with arrow nodes. It checks the applied values and the lines written to
 * settings.txt. Each test starts a fresh game, returns to the menu and presses the options button.
 * Items are picked by index into the options item list.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ColorAssembler.Tests
{
    [Collection("game")]
    public class OptionsTests
    {
        readonly GameFixture fixture;

        public OptionsTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Start();
            OpenOptions();
        }

        void OpenOptions()
        {
            fixture.Run(() => GameInterface.ReturnToMenu());
            fixture.Press(new Vector2(960, 600));
        }

        Options Options { get { return GameInterface.mainMenu.options; } }

        string[] Settings()
        {
            return File.ReadAllLines(Path.Combine(fixture.Saves, "settings.txt"));
        }

        [Fact]
        public void VolumeOrbsLinkedIntoANodeSetApplyAndSaveItsVolume()
        {
            List<Item> items = Options.items;
            Item sound = items[4], sound2 = items[6], music = items[8], music1 = items[9], music2 = items[10], music4 = items[11];
            // At the start music1 and music4 feed the music node and music2 does not; with the
            // default volume 5 that is the starting state.
            Assert.Same(music, music1.outConnection.target);
            Assert.Null(music2.outConnection);
            Assert.Same(music, music4.outConnection.target);

            // Dropping 250 below the node's position is close enough to link.
            fixture.Drag(music2, music.position + new Vector2(0, 250));
            fixture.Drag(sound2, sound.position + new Vector2(0, 250));
            fixture.Frames(1);

            Assert.Equal(7, GameInterface.MusicVolume);
            Assert.Equal(7, GameInterface.soundVolume);
            // MediaPlayer volume is MusicVolume/7, so 7 gives 1.
            Assert.Equal(1f, MediaPlayer.Volume, 3);
            Assert.Contains("musicVolume=7", Settings());
            Assert.Contains("soundVolume=7", Settings());

            // Clicking the midpoint cuts music4's link, and the music volume drops from 7 to 3,
            // which is 3/7 on the player.
            fixture.Click((music4.position + music.position) / 2);

            Assert.Null(music4.outConnection);
            Assert.Equal(3, GameInterface.MusicVolume);
            Assert.Equal(3 / 7f, MediaPlayer.Volume, 3);
            Assert.Contains("musicVolume=3", Settings());

            // Restarting on the same HOME rebuilds the links from the saved volumes.
            fixture.Start(false);
            OpenOptions();
            items = Options.items;
            Assert.NotNull(items[9].outConnection);
            Assert.NotNull(items[10].outConnection);
            Assert.Null(items[11].outConnection);
            Assert.NotNull(items[6].outConnection);
        }

        [Fact]
        public void WindowNodeAndArrowsPickAModeThatDroppingTheResolutionNodeAppliesUntilConfirmed()
        {
            List<Item> items = Options.items;
            Item resolution = items[0], previous = items[1], next = items[2], window = items[3];
            // An extra 1024 x 576 mode is added, so the arrows have a second mode to move to.
            fixture.Run(() => fixture.game.supportedResolutions.Add(new Vector2(1024, 576)));
            Assert.True(Options.fullscreen);

            // Dropping the window node where it is links it into the resolution node and turns
            // fullscreen off.
            fixture.Drag(window, window.position);
            fixture.Frames(1);
            Assert.Same(resolution, window.outConnection.target);
            Assert.False(Options.fullscreen);

            fixture.Drag(previous, previous.position);
            // previous stops at index 0. Two presses of next end at 1, not 2.
            Assert.Equal(0, Options.selectedResolution);
            fixture.Drag(next, next.position);
            fixture.Drag(next, next.position);
            Assert.Equal(1, Options.selectedResolution);
            fixture.Frames(1);

            fixture.Drag(resolution, resolution.position);
            Assert.Equal(new Vector2(1024, 576), GameServices.resolution);
            Assert.False(GameInterface.fullscreen);
            // The mode is applied but not yet written; the file still holds 1280.
            Assert.Contains("resolutionX=1280", Settings());

            // Confirm sits at offset (1160,600) and saves the new mode.
            fixture.Click(Options.position + new Vector2(1160, 600));
            Assert.Contains("resolutionX=1024", Settings());
            Assert.Contains("fullscreen=False", Settings());

            fixture.Drag(previous, previous.position);
            fixture.Frames(1);
            fixture.Drag(resolution, resolution.position);
            Assert.Equal(new Vector2(1280, 720), GameServices.resolution);
            // Cancel at offset (760,600) brings back the confirmed 1024 x 576.
            fixture.Click(Options.position + new Vector2(760, 600));
            Assert.Equal(new Vector2(1024, 576), GameServices.resolution);

            fixture.Drag(resolution, resolution.position);
            Assert.Equal(new Vector2(1280, 720), GameServices.resolution);
            // Left unanswered, the new mode survives 17 frames of 450 ms (7650 ms) and is reverted
            // by 8100 ms, leaving the saved mode in place.
            fixture.Frames(17, 450);
            Assert.Equal(new Vector2(1280, 720), GameServices.resolution);
            fixture.Frames(1, 450);
            Assert.Equal(new Vector2(1024, 576), GameServices.resolution);
            Assert.Contains("resolutionX=1024", Settings());
        }
    }
}
