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
        /// The keys that Keyboard.GetState() reads, handed to MonoGame as the SDL platform does.
        /// </summary>
        public readonly List<Keys> Keys = new List<Keys>();

        public TestGame()
        {
            // The first frame makes the device and loads the content.
            RunOneFrame();
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { Keys });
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
            var type = owner is Game1 ? typeof(Game1) : owner.GetType();
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public T Get<T>(string name)
        {
            return Get<T>(this, name);
        }

        public void Set(string name, object value)
        {
            typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }
    }
}
