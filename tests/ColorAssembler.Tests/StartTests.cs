/*
 * Starts the game through the shared fixture and checks the first-launch defaults written to the
 * saves folder, the opening stage with its two items, and that the item list survives a few
 * frames.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ColorAssembler.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which matters because these asserts
    /// read static game state.
    /// </summary>
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FirstStartWritesDefaultsAndOpensLevelOne()
        {
            fixture.Start();

            Assert.Equal(new[] { "resolutionX=1280", "resolutionY=720", "fullscreen=True", "antialiasing=True", "vsync=True", "soundVolume=5", "musicVolume=5" },
                File.ReadAllLines(Path.Combine(fixture.Saves, "settings.txt")));
            Assert.Equal(new byte[4], File.ReadAllBytes(Path.Combine(fixture.Saves, "save")));
            Assert.Equal(GameInterface.GameState.STAGE, GameInterface.state);
            var items = GameInterface.gameWorld.items;
            Assert.Equal(2, items.Count);
            Assert.IsType<ItemFirstColor>(items[0]);
            // Same requires the level's target object itself, not a copy.
            Assert.Same(Levels.target[0], items[1]);
            Assert.Equal(new[] { 8, 0, 0 }, new[] { items[0].R, items[0].G, items[0].B });
            Assert.True(items[1].SameColors(items[0]));
            fixture.Frames(5);
            // The same list instance means the stage was not replaced.
            Assert.Same(items, GameInterface.gameWorld.items);
        }
    }
}
