/*
 * Drives real levels of the running game to check linking, colour mixing, goals, level progress,
 * pausing and the progress file. Game state is changed only inside fixture.Run, so it happens on
 * the game's thread between frames, while the assertions read the same objects from the test
 * thread after that job has finished. Nodes are picked by index into a level's item list. Frames
 * of a chosen length stand in for waiting, so timers are reached exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ColorAssembler.Tests
{
    /// <summary>
    /// Every class in the "game" collection shares one GameFixture, so xUnit runs them one after
    /// another rather than in parallel, and they all go through that fixture's single game thread.
    /// </summary>
    [Collection("game")]
    public class GameplayTests
    {
        readonly GameFixture fixture;

        public GameplayTests(GameFixture fixture)
        {
            this.fixture = fixture;
            // Each test gets a new game on a fresh HOME, so it starts with no save or settings
            // file and on whatever the game opens with when nothing is saved.
            fixture.Start();
        }

        /// <summary>Opens a level as the level select does (level 4 is index 3).</summary>
        List<Item> Level(int index)
        {
            // Index is zero-based. One frame lets the new world update once before its live item
            // list is handed back.
            fixture.Run(() => GameInterface.CreateNewGame(index));
            fixture.Frames(1);
            return GameInterface.gameWorld.items;
        }

        /// <summary>
        /// Builds the connection directly. This skips the pick-up, distance and viability checks
        /// that a drag goes through.
        /// </summary>
        void Link(Item origin, Item target)
        {
            fixture.Run(() => new Connection(origin, target).Establish(false));
        }

        /// <summary>
        /// Returns the channels as an array so that Assert.Equal compares them element by element.
        /// </summary>
        static int[] Colour(Item item)
        {
            return new[] { item.R, item.G, item.B };
        }

        byte[] Save()
        {
            return File.ReadAllBytes(Path.Combine(fixture.Saves, "save"));
        }

        [Fact]
        public void DroppingNearAFreeInputLinksAndPressingTheLinkCutsIt()
        {
            var items = Level(3);
            Item red = items[0], mixer = items[2];
            // A connect sound plays at 0.9 of soundVolume/7. With the default sound volume of 5
            // that is about 0.643, which tells it apart from selection sounds played at 0.7 of the
            // same volume.
            Func<int> connectSounds = () => fixture.Run(() => GameFixture.Sounds.Count(s => Math.Abs(s.Volume - 0.9f * 5 / 7) < 0.001f));
            int before = connectSounds();

            // Dropping red 250 units left of the mixer is close enough to link into a free input.
            fixture.Drag(red, mixer.position - new Vector2(250, 0));

            Assert.Same(mixer, red.outConnection.target);
            Assert.Contains(red.outConnection, mixer.connections);
            Assert.Equal(before + 1, connectSounds());
            var link = red.outConnection;

            // The midpoint of the two node positions lies on the link, so clicking there presses
            // the link itself.
            fixture.Click((red.position + mixer.position) / 2);

            Assert.Null(red.outConnection);
            Assert.Empty(mixer.connections);
            // The cut link is kept as dyingConnection rather than dropped.
            Assert.Same(link, red.dyingConnection);
        }

        [Fact]
        public void PermanentLinksLoopsFullInputsAndFarNodesAreRefused()
        {
            var items = Level(16);
            Item source = items[2], mixer = items[4], addMixer = items[5];
            // In level 17 this source already starts with a link that Break refuses to remove; it
            // only plays a sound.
            var permanent = source.outConnection;
            int sounds = fixture.Run(() => GameFixture.Sounds.Count);

            fixture.Run(() => permanent.Break());

            Assert.Same(permanent, source.outConnection);
            Assert.Contains(permanent, mixer.connections);
            Assert.Equal(sounds + 1, fixture.Run(() => GameFixture.Sounds.Count));

            fixture.Run(() =>
            {
                // 200 units away is in range. Once mixer feeds addMixer, a link back from addMixer
                // to mixer would close a loop, so it is refused.
                addMixer.position = mixer.position + new Vector2(200, 0);
                Assert.True(addMixer.CheckViability(mixer));
                new Connection(mixer, addMixer).Establish(false);
                Assert.False(addMixer.CheckViability(mixer));
            });

            items = Level(21);
            Item first = items[0], second = items[1], equalizer = items[4];
            fixture.Run(() =>
            {
                // 299 units is accepted and 301 refused, so the reach ends between the two.
                first.position = equalizer.position + new Vector2(299, 0);
                Assert.True(first.CheckViability(equalizer));
                first.position = equalizer.position + new Vector2(301, 0);
                Assert.False(first.CheckViability(equalizer));
                // With first linked in, the equalizer's input is full, and second is refused even
                // though it is only 200 away.
                first.position = equalizer.position + new Vector2(-200, 0);
                new Connection(first, equalizer).Establish(false);
                second.position = equalizer.position + new Vector2(0, 200);
                Assert.False(second.CheckViability(equalizer));
            });
        }

        [Fact]
        public void RedAndGreenIntoTheAddMixerOfLevelFourGiveItsGoal()
        {
            var items = Level(3);

            // The two drops are 60 above and 60 below the mixer's row, so they don't land on the
            // same point.
            fixture.Drag(items[0], items[2].position - new Vector2(250, 60));
            fixture.Drag(items[1], items[2].position - new Vector2(250, -60));
            // One frame lets the mixer take on the colour of its new inputs.
            fixture.Frames(1);

            Assert.Equal(new[] { 8, 8, 0 }, Colour(items[2]));
            Assert.True(items[2].active);
            Assert.True(items[2].SameColors(items[3]));
        }

        [Fact]
        public void NodesMixAddEqualizeAndFallBackToGreyWithAnInactiveInput()
        {
            var items = Level(11);
            Link(items[0], items[6]);
            Link(items[1], items[6]);
            Link(items[2], items[6]);
            fixture.Frames(1);
            // The level-12 node with three inputs ends at (4,0,1).
            Assert.Equal(new[] { 4, 0, 1 }, Colour(items[6]));

            items = Level(6);
            Link(items[0], items[3]);
            Link(items[1], items[3]);
            fixture.Frames(1);
            Assert.Equal(new[] { 4, 8, 4 }, Colour(items[3]));

            items = Level(21);
            Link(items[0], items[4]);
            fixture.Frames(1);
            // An equalizer with a single input comes out at (4,4,4) and is active.
            Assert.Equal(new[] { 4, 4, 4 }, Colour(items[4]));
            Assert.True(items[4].active);

            items = Level(15);
            Link(items[0], items[5]);
            Link(items[4], items[5]);
            fixture.Frames(1);
            // An inactive input makes the receiving node inactive and grey (5,5,5). The active
            // input still keeps its own colour (8,2,0).
            Assert.False(items[4].active);
            Assert.False(items[5].active);
            Assert.Equal(new[] { 5, 5, 5 }, Colour(items[5]));
            Assert.Equal(new[] { 8, 2, 0 }, Colour(items[0]));
            Assert.True(items[0].active);
        }

        [Fact]
        public void TheGoalTakesOnlyAnActiveNodeOfItsColourAndLetsGoWhenTheColourChanges()
        {
            var items = Level(3);
            Item red = items[0], green = items[1], mixer = items[2], goal = items[3];

            // Before it has inputs the mixer isn't active, so the goal takes no link from it.
            fixture.Drag(mixer, goal.position - new Vector2(250, 0));
            Assert.Null(mixer.outConnection);

            Link(red, mixer);
            Link(green, mixer);
            fixture.Frames(1);
            fixture.Drag(mixer, goal.position - new Vector2(250, 0));
            Assert.Same(goal, mixer.outConnection.target);
            fixture.Frames(1);
            Assert.True(GameInterface.gameWorld.victory);

            // Breaking one input changes the mixer's colour. On the next frame the goal drops the
            // mixer's link and the victory flag clears.
            fixture.Run(() => green.outConnection.Break());
            fixture.Frames(1);
            Assert.Empty(goal.connections);
            Assert.Null(mixer.outConnection);
            Assert.False(GameInterface.gameWorld.victory);

            items = Level(22);
            Item grey = items[5];
            fixture.Run(() =>
            {
                // Level 23's grey node has the goal's colour and is in range, but it is inactive,
                // so it is refused.
                grey.position = items[6].position - new Vector2(200, 0);
                Assert.True(grey.SameColors(items[6]));
                Assert.False(grey.active);
                Assert.False(grey.CheckViability(items[6]));
            });
        }

        [Fact]
        public void PressingTheSolvedGoalOpensTheNextLevelWithTheSameGoalAndSavesProgress()
        {
            // No Level call is made, so this plays the level the game opens with.
            var world = GameInterface.gameWorld;
            Item source = world.items[0], goal = world.items[1];

            fixture.Drag(source, goal.position - new Vector2(250, 0));
            fixture.Frames(1);
            Assert.True(world.victory);

            fixture.Click(goal.position);
            Assert.True(world.fade);
            // 50 frames of 50 ms is 2.5 s, enough for the fade to end.
            fixture.Frames(50, 50);

            Assert.NotSame(world, GameInterface.gameWorld);
            // The next level reuses the same goal object as its last item, with its colour (0,8,0)
            // kept.
            Assert.Same(goal, GameInterface.gameWorld.items.Last());
            Assert.Equal(new[] { 0, 8, 0 }, Colour(goal));
            // The save holds unlocked level 1 as four bytes, then finished level 0, one byte each.
            // The same layout gives {1,0,0,0} with nothing finished and {28,0,0,0,27} after the
            // last level.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 0 }, Save());
        }

        [Fact]
        public void WinningTheLastLevelFadesBackToTheMenu()
        {
            // Index 27 is the 28th level, the last.
            Level(27);

            fixture.Run(() => GameInterface.gameWorld.Win());
            fixture.Frames(50, 50);

            Assert.Equal(GameInterface.GameState.MENU, GameInterface.state);
            Assert.Null(GameInterface.gameWorld);
            Assert.Equal(new byte[] { 28, 0, 0, 0, 27 }, Save());
        }

        [Fact]
        public void EscapePausesTheLevelAndItsButtonsContinueOrLeaveForTheMenu()
        {
            var world = GameInterface.gameWorld;
            Item source = world.items[0];
            fixture.Pointer(source.position);
            fixture.Button(true);
            // Pressing the real button through XTest starts a drag on the node under the pointer.
            Assert.True(GameFixture.Field<bool>(source, "dragged"));

            fixture.Key(GameFixture.Escape);
            Assert.True(GameFixture.Field<bool>(world, "menuFade"));
            // Escape starts the pause fade and drops the drag. A new press during the pause picks
            // nothing up.
            Assert.False(GameFixture.Field<bool>(source, "dragged"));
            fixture.Button(false);
            fixture.Button(true);
            Assert.False(GameFixture.Field<bool>(source, "dragged"));
            fixture.Button(false);

            fixture.Frames(40, 50);
            fixture.Run(() =>
            {
                float fade = GameFixture.Field<float>(world, "fadeOpacity");
                Assert.True(fade < 1);
                // During the pause the music follows (1 - fadeOpacity) times 5/7, where 5 is the
                // default music volume.
                Assert.Equal((1 - fade) * 5 / 7f, MediaPlayer.Volume, 3);
            });

            // Continue sits at (1160,600) and Leave at (760,600) in the 1920 x 1080 layout.
            fixture.Click(new Vector2(1160, 600));
            Assert.False(GameFixture.Field<bool>(world, "menuFade"));

            fixture.Key(GameFixture.Escape);
            fixture.Frames(40, 50);
            fixture.Click(new Vector2(760, 600));
            fixture.Frames(50, 50);

            Assert.Equal(GameInterface.GameState.MENU, GameInterface.state);
            Assert.Equal(MainMenu.mode.MAIN, GameInterface.mainMenu.screen);
        }

        [Fact]
        public void AScaledSpriteReadsItsPixelsUpToTheFarCornerOfItsBounds()
        {
            fixture.Run(() =>
            {
                var sprite = new Sprite(GameInterface.content);
                sprite.Scale = 2;
                sprite.ChangeContent("Glare");
                sprite.Position = new Vector2(960, 540);
                var bounds = sprite.Size;

                // The test has no assert; it passes if reading the pixel at Right-1, Bottom-1 of a
                // sprite drawn at twice its size throws nothing.
                sprite.GetPixelColor(bounds.Right - 1, bounds.Bottom - 1);
            });
        }

        [Fact]
        public void TenMinutesOnALevelUnlockTheNextAndSaveItOnce()
        {
            // Ten frames of 60 s make exactly ten minutes, which is not yet enough to unlock.
            fixture.Frames(10, 60000);
            Assert.Equal(0, GameInterface.unlockedLevel);

            // One more second unlocks level 1 and writes {1,0,0,0}.
            fixture.Frames(1, 1000);
            Assert.Equal(1, GameInterface.unlockedLevel);
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, Save());

            File.Delete(Path.Combine(fixture.Saves, "save"));
            // After the file is deleted, a later frame doesn't write it again, so the unlock is
            // saved once.
            fixture.Frames(1, 1000);
            Assert.False(File.Exists(Path.Combine(fixture.Saves, "save")));
        }
    }
}
