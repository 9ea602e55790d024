/*
 * Entry point that runs the game and disposes it afterwards.
 */
using System;

namespace Elude_Extinction
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            using (var game = new Game1())
                game.Run();
        }
    }
}
