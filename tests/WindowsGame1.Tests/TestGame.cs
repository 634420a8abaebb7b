using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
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
            Step();
            Draw(new GameTime());
        }

        /// <summary>
        /// A frame's Update alone, for cases that need no drawing.
        /// </summary>
        public void Step()
        {
            Update(new GameTime());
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

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            ResetSound();
        }

        /// <summary>
        /// A disposed game closes OpenAL but MonoGame still counts its sound system as started;
        /// marking it not started lets the next game in this process open OpenAL again.
        /// </summary>
        public static void ResetSound()
        {
            FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, System.Enum.ToObject(state.FieldType, 0));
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
