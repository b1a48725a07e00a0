/*
 * Runs the game's top level as static state: Init loads content, settings, saved progress, music
 * and sound effects, and Update and Draw route each frame to the main menu or the current stage
 * depending on state. CreateNewGame and ReturnToMenu switch between the two and reset music
 * playback. Settings are stored as text lines and progress as binary, both under the user's
 * documents folder, and both must be loaded in the same field order they are saved in. Init must
 * run before Update, Draw or any sound call, since they rely on the content and lists it creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace ColorAssembler {
    class GameInterface {
        public static Game1 game;
        public static ContentManager content;

        public static GameWorld gameWorld;
        public static MainMenu mainMenu;
        public enum GameState { MENU, STAGE }
        /// <summary>
        /// Picks which of mainMenu or gameWorld gets Update and Draw calls; gameWorld is null while
        /// in MENU after ReturnToMenu.
        /// </summary>
        public static GameState state;

        public static float resolutionScale;
        public static bool fullscreen;
        public static bool antialiasing;
        public static bool vsync;
        public static byte soundVolume;
        private static byte musicVolume;
        /// <summary>
        /// Setting this also sets the player volume as value / 7, e.g. 5 gives about 0.714.
        /// </summary>
        public static byte MusicVolume {
            get { return musicVolume; }
            set {
                musicVolume = value;
                MediaPlayer.Volume = ((float)value / 7);
            }
        }
        public static Effect glareColor;

        /// <summary>
        /// Zero is treated by Init as a first run, which starts level 0 right away instead of
        /// showing the menu.
        /// </summary>
        public static int unlockedLevel;
        public static List<byte> finishedLevels;

        static bool firstRun;

        public static bool script;

        static List<Song> playList; 
        static int currentSong;
        /// <summary>
        /// Milliseconds of stopped playback still to wait before PlayMusic starts the next song.
        /// </summary>
        static float silenceTimer;
        static Song mainTrack;
        static List<Song> tracks;

        public static SoundEffect soundSelect;
        public static SoundEffect soundDeselect;
        public static SoundEffect soundDenied;
        public static SoundEffect soundSolve;
        public static SoundEffect soundConnect;
        public static SoundEffect soundDisconnect;
        public static SoundEffect soundButton;
        /// <summary>
        /// Playing instances are kept here until Update sees them stopped and disposes them.
        /// </summary>
        static List<SoundEffectInstance> soundInstances;

        public static void Init(Game1 gameInstance) {
            game = gameInstance;

            content = new ContentManager(GameServices.content.ServiceProvider);
            content.RootDirectory = "Content";

            glareColor = content.Load<Effect>("GlareColoring");

            MouseController.Init();

            Levels.Init();

            // Opening the file only tests that it exists; if that fails, defaults based on the
            // current display mode are applied and saved so LoadSettings has a file to read.
            try {
                FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler/settings.txt", FileMode.Open);
                fileStream.Close();
            } catch {
                ChangeGraphics(new Vector2(game.graphics.GraphicsDevice.Adapter.CurrentDisplayMode.Width, game.graphics.GraphicsDevice.Adapter.CurrentDisplayMode.Height), true, true, true);
                fullscreen = true;
                antialiasing = true;
                vsync = true;
                soundVolume = 5;
                MusicVolume = 5;
                SaveSettings();
            }
            LoadSettings();
            ChangeGraphics(GameServices.resolution, fullscreen, antialiasing, vsync); //changing only graphics values

            // LoadProgress appends to this list, so it must be created before loading.
            finishedLevels = new List<byte>();
            try {
                FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler/save", FileMode.Open);
                fileStream.Close();
            } catch {
                unlockedLevel = 0;
                SaveProgress();
            }
            // Saving again right after loading rewrites the file from the fields just read.
            LoadProgress();
            SaveProgress();

            mainTrack = content.Load<Song>("Music/TrackMain");
            tracks = new List<Song>();
            tracks.Add(content.Load<Song>("Music/Track1"));
            tracks.Add(content.Load<Song>("Music/Track2"));
            tracks.Add(content.Load<Song>("Music/Track3"));
            tracks.Add(content.Load<Song>("Music/Track4"));
            tracks.Add(content.Load<Song>("Music/Track5"));
            tracks.Add(content.Load<Song>("Music/Track6"));
            tracks.Add(content.Load<Song>("Music/Track7"));
            tracks.Add(content.Load<Song>("Music/Track8"));
            tracks.Add(content.Load<Song>("Music/Track9"));
            

            silenceTimer = 1000;

            soundSelect = content.Load<SoundEffect>("SFX/Select");
            soundDeselect = content.Load<SoundEffect>("SFX/Deselect");
            soundDenied = content.Load<SoundEffect>("SFX/Denied");
            soundSolve = content.Load<SoundEffect>("SFX/Solve");
            soundConnect = content.Load<SoundEffect>("SFX/Connect");
            soundDisconnect = content.Load<SoundEffect>("SFX/Disconnect");
            soundButton = content.Load<SoundEffect>("SFX/Button");

            soundInstances = new List<SoundEffectInstance>();

            mainMenu = new MainMenu();

            state = GameState.MENU;

            // GameServices.time is set here because Update has not run yet to supply a frame time.
            if (GameInterface.unlockedLevel == 0) {
                firstRun = true;
                GameServices.time = new GameTime();
                CreateNewGame(0);
            }
        }

        public static void CreateNewGame(int level) {
            gameWorld = new GameWorld(level,null);
            state = GameState.STAGE;
            playList = null;
            MediaPlayer.Stop();

            // Gives two seconds of silence before the stage's first song, versus one second in the
            // menu.
            silenceTimer = 2000;
            
            MediaPlayer.Volume = ((float)MusicVolume / 7);
        }

        public static void ReturnToMenu() {
            state = GameState.MENU;
            // On the first run the player reaches the menu from the opening stage, so the menu is
            // forced to its main screen once.
            if (firstRun) {
                mainMenu.screen = MainMenu.mode.MAIN;
                firstRun = false;
            }
            gameWorld = null;
            mainMenu.Refresh();
            playList = null;
            MediaPlayer.Stop();

            silenceTimer = 1000;
            
            MediaPlayer.Volume = ((float)MusicVolume / 7);
        }

        public static void ChangeGraphics(Vector2 newResolution, bool newFullscreen, bool newAntialiasing, bool newVsync) {
            // A resolution not in the supported list falls back to the first supported one.
            if (game.supportedResolutions.IndexOf(newResolution) == -1) {
                newResolution = game.supportedResolutions[0];
            }
            game.graphics.PreferredBackBufferWidth = (int)newResolution.X;
            game.graphics.PreferredBackBufferHeight = (int)newResolution.Y;
            game.graphics.IsFullScreen = fullscreen = newFullscreen;
            game.graphics.SynchronizeWithVerticalRetrace = vsync = newVsync;
            game.graphics.PreferMultiSampling = antialiasing = newAntialiasing;
            game.graphics.ApplyChanges();

            // Drawing uses a 1080-high layout scaled to the real height, e.g. 720 gives a scale of
            // about 0.667.
            resolutionScale = newResolution.Y / 1080;
            GameServices.resolution = newResolution;
        }

        private static void PlayMusic() {
            if (musicVolume > 0) {
                // A new playlist is built when none exists or every song in it has been started.
                if (playList == null || currentSong == playList.Count) {
                    playList = CreatePlaylist(state == GameState.MENU);
                    currentSong = 0;
                }
                if (MediaPlayer.State == MediaState.Stopped) {
                    // Counts down only while nothing plays, so the 10000 set below becomes a gap
                    // after the song ends.
                    silenceTimer -= (float)GameServices.time.ElapsedGameTime.TotalMilliseconds;
                    if (silenceTimer <= 0) {
                        MediaPlayer.Play(playList[currentSong]);
                        currentSong++;
                        silenceTimer = 10000;
                    }
                }
            } else if (MediaPlayer.State == MediaState.Playing) {
                MediaPlayer.Stop();
                playList = null;
                silenceTimer = 1000;
            }
        }
        /// <summary>
        /// Menu playlists open with the main track, then all stage tracks in random order.
        /// </summary>
        private static List<Song> CreatePlaylist(bool main) {
            List<Song> output = new List<Song>();
            if (main) {
                output.Add(mainTrack);
            }
            var tempList = new List<Song>(tracks);
            Random rand = new Random();
            while (tempList.Count > 0) {
                int n = rand.Next(tempList.Count);
                // The first shuffled pick may not repeat the song that ended the previous
                // playlist, playList[currentSong - 1]; once output has any entry, including the
                // menu's main track, any pick is accepted.
                if (playList == null || output.Count > 0 || tempList[n] != playList[currentSong - 1]) {
                    output.Add(tempList[n]);
                    tempList.RemoveAt(n);
                }
            }
            return output;
        }

        public static void PlaySound(SoundEffect sound) {
            // Select and deselect play quieter; e.g. soundVolume 5 gives 5 / 7 * 0.7 = 0.5 for
            // them and about 0.643 for others.
            float multiplier = 0.9f;
            if (sound.Equals(soundSelect) || sound.Equals(soundDeselect)) {
                multiplier = 0.7f;
            }
            SoundEffectInstance instance = sound.CreateInstance();
            instance.Play();
            instance.Volume = (float)soundVolume / 7 * multiplier;
            Random rand = new Random();
            // Next(-100, 100) returns -100 to 99, so pitch varies from -0.2 to 0.198.
            instance.Pitch = rand.Next(-100, 100) * 0.002f;
            soundInstances.Add(instance);
        }

        public static void Update() {
            MouseController.Update();

            if (state == GameState.MENU) {
                mainMenu.Update();
            } else if (state == GameState.STAGE) {
                gameWorld.Update();
            }
            PlayMusic();

            // Iterates over a copy so stopped instances can be removed from the list during the
            // loop.
            foreach (SoundEffectInstance sound in soundInstances.ToArray()) {
                if (sound.State == SoundState.Stopped) {
                    soundInstances.Remove(sound);
                    sound.Dispose();
                }
            }
        }

        public static void Draw() {
            // The scale matrix maps the 1080-high layout to the back buffer, using resolutionScale
            // from ChangeGraphics.
            GameServices.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.Default, RasterizerState.CullCounterClockwise, null, Matrix.CreateScale(resolutionScale));
            if (state == GameState.MENU) {
                mainMenu.Draw();
            } else if (state == GameState.STAGE) {
                gameWorld.Draw();
            }
            GameServices.spriteBatch.End();
        }

        /// <summary>
        /// Writes one key=value line per setting in the fixed order LoadSettings reads them back.
        /// </summary>
        public static void SaveSettings() {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games");
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler");
            FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler/settings.txt", FileMode.Create);
            StreamWriter writer = new StreamWriter(fileStream);
            writer.Write("resolutionX=" + GameServices.resolution.X + Environment.NewLine);
            writer.Write("resolutionY=" + GameServices.resolution.Y + Environment.NewLine);
            writer.Write("fullscreen=" + fullscreen + Environment.NewLine);
            writer.Write("antialiasing=" + antialiasing + Environment.NewLine);
            writer.Write("vsync=" + vsync + Environment.NewLine);
            writer.Write("soundVolume=" + soundVolume + Environment.NewLine);
            writer.Write("musicVolume=" + MusicVolume + Environment.NewLine);
            writer.Close();
            fileStream.Close();
        }
        public static void LoadSettings() {
            FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler/settings.txt", FileMode.Open);
            StreamReader reader = new StreamReader(fileStream);

            int resolutionX;
            // Each Remove strips the key prefix by length, e.g. 12 characters for "resolutionX=",
            // so lines must keep SaveSettings' order; any missing or unparsable line falls back to
            // its default.
            try {
                resolutionX = Convert.ToInt32(reader.ReadLine().Trim().Remove(0,12));
            } catch {
                resolutionX = 1280;
            }
            int resolutionY;
            try {
                resolutionY = Convert.ToInt32(reader.ReadLine().Trim().Remove(0, 12));
            } catch {
                resolutionY = 720;
            }
            // Only stored here; Init applies it through ChangeGraphics afterwards.
            GameServices.resolution = new Vector2(resolutionX, resolutionY);

            try {
                fullscreen = Convert.ToBoolean(reader.ReadLine().Trim().Remove(0,11));
            } catch {
                fullscreen = false;
            }
            try {
                antialiasing = Convert.ToBoolean(reader.ReadLine().Trim().Remove(0, 13));
            } catch {
                antialiasing = false;
            }
            try {
                vsync = Convert.ToBoolean(reader.ReadLine().Trim().Remove(0,6));
            } catch {
                vsync = false;
            }
            try {
                soundVolume = Convert.ToByte(reader.ReadLine().Trim().Remove(0,12));
            } catch {
                soundVolume = 5;
            }
            try {
                MusicVolume = Convert.ToByte(reader.ReadLine().Trim().Remove(0, 12));
            } catch {
                MusicVolume = 5;
            }
            reader.Close();
            fileStream.Close();
        }
        public static void SaveProgress() {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games");
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler");
            // Layout is one 32-bit unlocked level followed by one byte per finished level, to the
            // end of the file.
            FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler/save",FileMode.Create);
            BinaryWriter writer = new BinaryWriter(fileStream);
            writer.Write(unlockedLevel);
            foreach (byte level in finishedLevels) {
                writer.Write(level);
            }
            writer.Close();
            fileStream.Close();
        }
        public static void LoadProgress() {
            FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Color Assembler/save", FileMode.Open);
            BinaryReader reader = new BinaryReader(fileStream);
            unlockedLevel = reader.ReadInt32();
            // Reads finished-level bytes until the end of the stream, so the list length comes
            // from the file size.
            while (reader.BaseStream.Position != reader.BaseStream.Length) {
                finishedLevels.Add(reader.ReadByte());
            }
            reader.Close();
            fileStream.Close();
        }
    }
}
