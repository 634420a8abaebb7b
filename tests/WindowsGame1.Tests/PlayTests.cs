using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace WindowsGame1.Tests
{
    public class PlayTests
    {
        [Fact]
        public void EnterStepsThroughTheScreensOncePerPress()
        {
            var game = new TestGame();
            game.Hold(3, Keys.Enter);
            Assert.Equal(1, game.Get<int>("screen"));
            game.Frame();
            game.Hold(3, Keys.Enter);
            Assert.Equal(2, game.Get<int>("screen"));
        }

        [Fact]
        public void ArrowsMoveTheSheepWithinItsBounds()
        {
            var game = new TestGame();
            game.Hold(1, Keys.Right);
            Assert.Equal(482, game.Get<int>("X"));
            game.Hold(200, Keys.Right);
            Assert.Equal(852, game.Get<int>("X"));
            game.Hold(1, Keys.Left);
            Assert.Equal(849, game.Get<int>("X"));
            game.Hold(300, Keys.Left);
            Assert.Equal(-3, game.Get<int>("X"));

            // Y starts at 300 and has climbed to 480 by now.
            Assert.Equal(480, game.Get<int>("Y"));
            game.Hold(1, Keys.Down);
            Assert.Equal(475, game.Get<int>("Y"));
            game.Hold(100, Keys.Down);
            Assert.Equal(-5, game.Get<int>("Y"));
            game.Hold(100);
            Assert.Equal(480, game.Get<int>("Y"));
        }

        [Fact]
        public void TouchedItemsHideAndCountOnce()
        {
            var game = Playing();
            int[] eaten = game.Get<int[]>("eaten");
            // Group 1's first item (slot 2) is a good one.
            Bring(game, 1160);
            Assert.Equal(1, eaten[2]);
            Assert.Equal(10, game.Get<int>("score"));
            game.Frame();
            Assert.Equal(10, game.Get<int>("score"));
            Assert.Equal(3, game.Get<int>("life"));

            // Group 6's first item (slot 34, frame 4) is a bad one.
            Bring(game, 3720);
            Assert.Equal(1, eaten[34]);
            Assert.Equal(2, game.Get<int>("life"));
            game.Frame();
            Assert.Equal(2, game.Get<int>("life"));
            Assert.Equal(10, game.Get<int>("score"));

            // Group 0's item (slot 0) counts once too, in each of the background column passes.
            Bring(game, 1000);
            Assert.Equal(20, game.Get<int>("score"));
            // Group 21's first item (slot 132) lies past the first twenty groups.
            Bring(game, 11560);
            Assert.Equal(1, eaten[132]);
            Assert.Equal(30, game.Get<int>("score"));
        }

        [Fact]
        public void GameOverCollectsNothingUntilEnterResets()
        {
            var game = Playing();
            int[] eaten = game.Get<int[]>("eaten");
            Bring(game, 1160);
            game.Set("life", 1);
            // Group 16's first item (slot 104) is a bad one and takes the last life.
            Bring(game, 9320);
            Assert.Equal(0, game.Get<int>("life"));
            // Group 2's first item (slot 8) would be a good one.
            Bring(game, 1640);
            Assert.Equal(0, eaten[8]);
            Assert.Equal(10, game.Get<int>("score"));

            game.Hold(1, Keys.Enter);
            Assert.Equal(0, game.Get<int>("screen"));
            Assert.Equal(0, game.Get<int>("score"));
            Assert.Equal(3, game.Get<int>("life"));
            Assert.Equal(0, game.Get<int>("Offset_Y"));
            Assert.DoesNotContain(1, eaten);
        }

        [Fact]
        public void EscapeEndsTheGame()
        {
            bool exiting = false, timedOut = false;
            Game1 game = new Game1();
            TestGame.Alive.Add(game);
            TestGame.UseKeys(new List<Keys> { Keys.Escape });
            game.Exiting += (sender, args) => exiting = true;
            // Ends a run that Escape did not end, so that the test fails instead of hanging.
            using (new Timer(state => { timedOut = true; game.Exit(); }, null, 30000, Timeout.Infinite))
            {
                game.Run();
            }
            Assert.False(timedOut);
            Assert.True(exiting);
        }

        /// <summary>
        /// A game in play, its sheep at the right edge (X 852) and the top (Y 480), where it
        /// touches only the first item of each group, at x 845; no item has reached it yet.
        /// </summary>
        static TestGame Playing()
        {
            var game = new TestGame();
            game.Hold(1, Keys.Enter);
            game.Frame();
            game.Hold(1, Keys.Enter);
            game.Hold(190, Keys.Right);
            Assert.Equal(0, game.Get<int>("score"));
            return game;
        }

        /// <summary>
        /// Scrolls so that the next frame draws the items that start at y = top, where the first
        /// of them meets the sheep, then runs that frame.
        /// </summary>
        static void Bring(TestGame game, int top)
        {
            game.Set("Offset_Y", 116 - top);
            game.Frame();
        }
    }
}
