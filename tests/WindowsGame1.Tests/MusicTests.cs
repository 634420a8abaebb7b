using System.Diagnostics;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace WindowsGame1.Tests
{
    public class MusicTests
    {
        [Fact]
        public void MusicPlaysAgainAfterItHasPlayedOut()
        {
            using (var game = new TestGame())
            {
                object audio = game.Get<object>("audio");
                Cue first = TestGame.Get<Cue>(audio, "bgm");
                Assert.True(first.IsPlaying);
                // The silent placeholder music lasts 3 s: run frames' Update until a new cue
                // has replaced the one that played out.
                var clock = Stopwatch.StartNew();
                while (TestGame.Get<Cue>(audio, "bgm") == first && clock.Elapsed.TotalSeconds < 8)
                    game.Step();
                Cue again = TestGame.Get<Cue>(audio, "bgm");
                Assert.NotSame(first, again);
                Assert.True(again.IsPlaying);
            }
        }
    }
}
