using System;

namespace Meridian___New_World
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns, when the window closes.
            using (Main game = new Main())
            {
                game.Run();
            }
        }
    }
}
