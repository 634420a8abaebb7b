/*
 * Entry point: builds the game, runs its loop until exit, then disposes it.
 */
using Microsoft.Xna.Framework.Audio; 

namespace WindowsGame1
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
