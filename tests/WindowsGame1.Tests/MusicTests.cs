using System.Threading;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace WindowsGame1.Tests
{
    public class MusicTests
    {
        [Fact]
        public void MusicPlaysAgainAfterItHasPlayedOut()
        {
            var game = new TestGame();
            object audio = game.Get<object>("audio");
            Cue first = TestGame.Get<Cue>(audio, "bgm");
            Assert.True(first.IsPlaying);
            // The silent placeholder music lasts 3 s: once it has played out, one frame
            // starts it again.
            Thread.Sleep(4000);
            game.Frame();
            Cue again = TestGame.Get<Cue>(audio, "bgm");
            Assert.NotSame(first, again);
            Assert.True(again.IsPlaying);
        }
    }
}
