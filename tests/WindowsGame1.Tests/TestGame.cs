using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Every test opens a window and an audio engine of its own: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    /// <summary>
    /// Game1 as Program makes it, with one frame (Update, then Draw) that a test can run, the
    /// keys it sees and its private fields read by reflection.
    /// </summary>
    public class TestGame : Game1
    {
        /// <summary>
        /// Every game the tests make, kept until the process ends. MonoGame expects one game a
        /// process: disposing (or collecting) one shuts SDL and OpenAL down under the others, and
        /// a later game's Run() then crashes inside Mesa's GLX.
        /// </summary>
        public static readonly List<Game1> Alive = new List<Game1>();

        /// <summary>
        /// The keys that Keyboard.GetState() reads.
        /// </summary>
        public readonly List<Keys> Keys = new List<Keys>();

        public TestGame()
        {
            Alive.Add(this);
            // The first frame makes the device and loads the content.
            RunOneFrame();
            UseKeys(Keys);
        }

        /// <summary>
        /// Hands MonoGame the list that Keyboard.GetState() reads, as the SDL platform does.
        /// </summary>
        public static void UseKeys(List<Keys> keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { keys });
        }

        public void Frame()
        {
            Update(new GameTime());
            Draw(new GameTime());
        }

        /// <summary>
        /// Runs frames with these keys held, then lets them go.
        /// </summary>
        public void Hold(int frames, params Keys[] keys)
        {
            Keys.AddRange(keys);
            for (int i = 0; i < frames; i++)
                Frame();
            Keys.Clear();
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)Field(owner, name).GetValue(owner);
        }

        public T Get<T>(string name)
        {
            return Get<T>(this, name);
        }

        public void Set(string name, object value)
        {
            Field(this, name).SetValue(this, value);
        }

        /// <summary>
        /// A private field of Game1 (for a game) or of the owner's own type.
        /// </summary>
        static FieldInfo Field(object owner, string name)
        {
            var type = owner is Game1 ? typeof(Game1) : owner.GetType();
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
}
