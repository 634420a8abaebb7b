/*
 * Checks a new game after the one frame its constructor runs: its window title, a 1000 by 700 back
 * buffer, loaded content and a playing background music cue.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace WindowsGame1.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstFrameHasContentWindowAndMusic()
        {
            var game = new TestGame();
            Assert.Equal("Eating Sheep<資三B 王小明 李小華>", game.Window.Title);
            Assert.Equal(1000, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(700, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.Equal(1000, game.Get<Texture2D>("start").Width);
            Assert.NotNull(game.Get<SpriteFont>("Font1"));
            // The cue is a private field of the object held in the game's private audio field, so
            // it takes two reflection lookups to reach it.
            Cue bgm = TestGame.Get<Cue>(game.Get<object>("audio"), "bgm");
            Assert.Equal("backdropmusic", bgm.Name);
            Assert.True(bgm.IsPlaying);
        }
    }
}
