using System.Text;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine
{
    partial class Utility
    {
        /// <summary>
        /// Breaks one line at its spaces so that no part is wider than PxWidth pixels in Fnt. A
        /// word wider than PxWidth keeps a part of its own.
        /// </summary>
        public static string JustifyLine(string line, int PxWidth, SpriteFont Fnt)
        {
            string[] words = line.Split(' ');
            StringBuilder sb = new StringBuilder();
            string current = words[0];

            for (int i = 1; i < words.Length; i++)
            {
                string test = current + " " + words[i];
                if (Fnt.MeasureString(test).X > PxWidth)
                {
                    sb.Append(current);
                    sb.Append('\n');
                    current = words[i];
                }
                else
                    current = test;
            }
            sb.Append(current);

            return sb.ToString();
        }
    }
}
