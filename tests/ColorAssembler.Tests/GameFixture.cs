using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace ColorAssembler.Tests
{
    /// <summary>
    /// The real game, run by MonoGame's own loop so that SDL keeps pumping window and input events.
    /// Its Update runs the tests' jobs instead of free-running frames, and Step drives one frame
    /// through Game1's own Update and Draw with a chosen elapsed time.
    /// </summary>
    public class TestGame : Game1
    {
        internal readonly BlockingCollection<Action> jobs = new BlockingCollection<Action>();
        internal readonly ManualResetEventSlim running = new ManualResetEventSlim();
        TimeSpan total;

        public void Step(double milliseconds)
        {
            var elapsed = TimeSpan.FromMilliseconds(milliseconds);
            total += elapsed;
            var time = new GameTime(total, elapsed);
            base.Update(time);
            base.Draw(time);
        }

        protected override void Update(GameTime gameTime)
        {
            running.Set();
            if (jobs.TryTake(out var job, 2))
                job();
        }

        protected override void Draw(GameTime gameTime)
        {
        }
    }

    /// <summary>
    /// Starts games under Xvfb one after another on one thread: MonoGame binds its graphics to the
    /// first thread that uses them, and Mesa can't take SDL being shut down and started again in
    /// one process, so an ended game is left as it is. Input goes through the X server (XTest),
    /// where the game reads it.
    /// </summary>
    public class GameFixture
    {
        public TestGame game;
        public string home;
        readonly BlockingCollection<Action> starts = new BlockingCollection<Action>();
        // Ended games stay referenced: finalized, they would destroy windows that Mesa still draws to.
        readonly List<TestGame> games = new List<TestGame>();
        ManualResetEventSlim stopped;

        public GameFixture()
        {
            var thread = new Thread(() =>
            {
                foreach (var start in starts.GetConsumingEnumerable())
                    start();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public string Saves { get { return Path.Combine(home, "Documents", "My Games", "Color Assembler"); } }

        /// <summary>Starts the game as a user does; with freshHome, on a new HOME that holds Documents/.</summary>
        public void Start(bool freshHome = true)
        {
            if (stopped != null && !stopped.IsSet)
            {
                Run(() => game.Exit());
                stopped.Wait(10000);
            }
            if (freshHome)
            {
                home = Path.Combine(Path.GetTempPath(), "color-assembler-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(home, "Documents"));
                Environment.SetEnvironmentVariable("HOME", home);
            }
            Exception failure = null;
            var done = stopped = new ManualResetEventSlim();
            var ready = new ManualResetEventSlim();
            starts.Add(() =>
            {
                try
                {
                    game = new TestGame();
                    games.Add(game);
                    ready.Set();
                    game.Run();
                }
                catch (Exception e) { failure = e; }
                ready.Set();
                done.Set();
            });
            ready.Wait();
            while (failure == null && !done.IsSet && !game.running.Wait(100)) { }
            if (failure != null) throw new Exception("the game did not start", failure);
        }

        public bool Exited { get { return stopped.IsSet; } }

        public bool WaitForExit(int milliseconds)
        {
            return stopped.Wait(milliseconds);
        }

        public T Run<T>(Func<T> job)
        {
            T result = default(T);
            Exception failure = null;
            var done = new ManualResetEventSlim();
            game.jobs.Add(() =>
            {
                try { result = job(); } catch (Exception e) { failure = e; }
                done.Set();
            });
            WaitHandle.WaitAny(new[] { done.WaitHandle, stopped.WaitHandle }, 60000);
            if (!done.IsSet) throw new TimeoutException(Exited ? "the game has ended" : "the game ran no job");
            if (failure != null) throw new Exception("the job failed", failure);
            return result;
        }

        public void Run(Action job)
        {
            Run(() => { job(); return 0; });
        }

        /// <summary>Runs frames of the given length one after another.</summary>
        public void Frames(int count, double milliseconds = 16)
        {
            Run(() =>
            {
                for (int i = 0; i < count; i++)
                    game.Step(milliseconds);
            });
        }

        /// <summary>Moves the pointer over a point of the 1920 x 1080 layout.</summary>
        public void Pointer(Vector2 layoutPosition)
        {
            var bounds = Run(() => game.Window.ClientBounds);
            var scale = GameInterface.resolutionScale;
            Send(() => XTestFakeMotionEvent(Display, -1, bounds.X + (int)Math.Round(layoutPosition.X * scale), bounds.Y + (int)Math.Round(layoutPosition.Y * scale), 0));
        }

        public void Button(bool down)
        {
            Send(() => XTestFakeButtonEvent(Display, 1, down ? 1 : 0, 0));
        }

        public void Click(Vector2 layoutPosition)
        {
            Pointer(layoutPosition);
            Button(true);
            Button(false);
        }

        /// <summary>Clicks a menu button and lets the panels slide to the screen it opens.</summary>
        public void Press(Vector2 button)
        {
            Click(button);
            Frames(10, 300);
        }

        /// <summary>Presses and releases a key, given as an X keysym.</summary>
        public void Key(int keysym)
        {
            uint keycode = XKeysymToKeycode(Display, (IntPtr)keysym);
            Send(() => XTestFakeKeyEvent(Display, keycode, 1, 0));
            Send(() => XTestFakeKeyEvent(Display, keycode, 0, 0));
        }

        public const int Escape = 0xff1b;

        /// <summary>A drag as the game makes it: pick up, follow the pointer to a point, drop.</summary>
        internal void Drag(Item item, Vector2 to)
        {
            Run(() =>
            {
                item.PickUp();
                item.position = to;
                item.Drag();
                item.Drop();
            });
        }

        /// <summary>The sound effects playing now, in the order they started.</summary>
        internal static List<SoundEffectInstance> Sounds
        {
            get { return Field<List<SoundEffectInstance>>(typeof(GameInterface), "soundInstances"); }
        }

        /// <summary>Sends input between frames; SDL takes it in between two turns of the game loop.</summary>
        void Send(Action input)
        {
            Frames(1);
            input();
            XSync(Display, 0);
            Thread.Sleep(20);
            Run(() => 0);
            Frames(3);
        }

        public static T Field<T>(object owner, string name)
        {
            var type = owner as Type ?? owner.GetType();
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .GetValue(owner is Type ? null : owner);
        }

        static IntPtr display;
        static IntPtr Display { get { return display != IntPtr.Zero ? display : (display = XOpenDisplay(IntPtr.Zero)); } }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, int discard);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, int press, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int press, ulong delay);
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
