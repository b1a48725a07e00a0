/*
 * Checks when and how the game plays music and sound effects by reading GameInterface's private
 * static playlist fields through reflection. Music timing is driven by single frames of a chosen
 * length.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace ColorAssembler.Tests
{
    [Collection("game")]
    public class MusicTests
    {
        readonly GameFixture fixture;

        public MusicTests(GameFixture fixture)
        {
            this.fixture = fixture;
            fixture.Start();
        }

        static List<Song> PlayList { get { return GameFixture.Field<List<Song>>(typeof(GameInterface), "playList"); } }

        static Song MainTrack { get { return GameFixture.Field<Song>(typeof(GameInterface), "mainTrack"); } }

        static int CurrentSong { get { return GameFixture.Field<int>(typeof(GameInterface), "currentSong"); } }

        [Fact]
        public void MenuMusicOpensWithTheMainTrackStageMusicWithoutAndSongsFollowAfterTheSilence()
        {
            // The stage opened by a fresh game stays silent for 1900 ms and is playing by 2100 ms.
            // Its playlist has 9 songs without the main track.
            fixture.Frames(1, 1900);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            fixture.Frames(1, 200);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(9, PlayList.Count);
            Assert.DoesNotContain(MainTrack, PlayList);

            fixture.Run(() => GameInterface.ReturnToMenu());
            // Back in the menu, music is playing after 1100 ms. The playlist now has 10 songs,
            // with the main track first.
            fixture.Frames(1, 1100);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Same(MainTrack, PlayList[0]);
            Assert.Equal(10, PlayList.Count);

            fixture.Run(() => MediaPlayer.Stop());
            // After a song stops, 9900 ms of silence is not enough, and 10100 ms starts the next
            // song, with currentSong at 2.
            fixture.Frames(1, 9900);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            fixture.Frames(1, 200);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Equal(2, CurrentSong);

            // A music volume of 0 stops playback and clears the playlist.
            fixture.Run(() => GameInterface.MusicVolume = 0);
            fixture.Frames(1);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Assert.Null(PlayList);
        }

        [Fact]
        public void ARebuiltPlaylistDoesNotOpenWithTheSongThatJustEnded()
        {
            fixture.Frames(1, 2100);
            fixture.Run(() =>
            {
                var currentSong = typeof(GameInterface).GetField("currentSong", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                for (int i = 0; i < 40; i++)
                {
                    var ended = PlayList;
                    // Setting currentSong to Count puts it past the end, so the next frame after
                    // stopping builds a new list. It is checked 40 times, because the new order
                    // can differ each time.
                    currentSong.SetValue(null, ended.Count);
                    MediaPlayer.Stop();
                    // Step runs inside the job, so this frame runs directly on the game thread.
                    fixture.game.Step(16);
                    Assert.NotSame(ended, PlayList);
                    Assert.NotSame(ended[ended.Count - 1], PlayList[0]);
                }
            });
        }

        [Fact]
        public void SoundEffectsPlayAtTheSoundVolumeAndSelectionSoundsSofter()
        {
            fixture.Run(() =>
            {
                GameInterface.soundVolume = 3;
                // Each call adds to the list in start order, so the last three entries are these
                // three sounds.
                GameInterface.PlaySound(GameInterface.soundConnect);
                GameInterface.PlaySound(GameInterface.soundSelect);
                GameInterface.PlaySound(GameInterface.soundDeselect);
                var sounds = GameFixture.Sounds;
                Assert.Equal(3 / 7f * 0.9f, sounds[sounds.Count - 3].Volume, 3);
                Assert.Equal(3 / 7f * 0.7f, sounds[sounds.Count - 2].Volume, 3);
                Assert.Equal(3 / 7f * 0.7f, sounds[sounds.Count - 1].Volume, 3);
            });
        }
    }
}
