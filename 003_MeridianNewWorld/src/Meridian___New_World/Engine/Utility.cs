/*
 * Shared static helpers: one Random instance, text splitting and wrapping, and vector and matrix
 * math for facing and rotating objects in 3D. Explode is the tokenizer that Justify and WordWrap
 * build on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine
{
    partial class Utility
    {

        /// <summary>
        /// Used by WordWrap. Lines can break at whitespace, and after '-' or '&gt;', which stay
        /// attached to the word before them.
        /// </summary>
        static char[] splitCharsA = new char[] { ' ', '-', '\t', '\n', '>' };
        public static char[] splitCharsLine = new char[] { '\n' };
        public static char[] trimChar = new char[] { ' ' };

        /// <summary>
        /// One shared generator, so quick repeated calls do not each create a new Random.
        /// </summary>
        private static Random random = new Random();
        public static Random Random
        {
            get { return random; }
        }

        public static bool IsEven(int Num)
        {
            // Negative numbers work too: -3 % 2 is -1, which is not 0, so -3 is odd.
            if (Num % 2 == 0)
                return true;
            return false;
        }

        public static string Justify(string str, int PxWidth, SpriteFont Fnt)
        {
            // Each part is justified on its own and appended with no separator; the newline
            // parts come back from JustifyLine unchanged.
            string[] words = Explode(str, splitCharsLine);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < words.Length; i++)
            {
                words[i] = JustifyLine(words[i], PxWidth, Fnt);
                sb.Append(words[i]);                
            }

            return sb.ToString();
        }

        /// <summary>
        /// Whitespace delimiters become separate parts, and other delimiters stay on the end of the
        /// word before them. With splitCharsA, "a-b c" gives ["a-", "b", " ", "c"]. Adjacent
        /// delimiters produce empty parts, and an empty string gives [""].
        /// </summary>
        public static string[] Explode(string str, char[] splitChars)
        {
            List<string> parts = new List<string>();
            int startIndex = 0;
            while (true)
            {
                int index = str.IndexOfAny(splitChars, startIndex);
 
                if (index == -1)
                {
                    parts.Add(str.Substring(startIndex));
                    return parts.ToArray();
                }
 
                string word = str.Substring(startIndex, index - startIndex);
                // Equivalent to str[index].
                char nextChar = str.Substring(index, 1)[0];
 
                if (Char.IsWhiteSpace(nextChar))
                {
                    parts.Add(word);
                    parts.Add(nextChar.ToString());
                }
                else
                {
                    parts.Add(word + nextChar);
                }
                startIndex = index + 1;
            }
        }

        /// <summary>
        /// Width is counted in characters, not pixels. A '\n' in the input becomes its own part of
        /// length 1 and does not reset curLineLength.
        /// </summary>
        public static string WordWrap(string str, int width)
        {
            string[] words = Explode(str, splitCharsA);
 
            int curLineLength = 0;
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < words.Length; i += 1)
            {
                string word = words[i];
 
                // A part that would overflow the line starts a new line, unless the line is empty.
                if (curLineLength + word.Length > width)
                {
                    if (curLineLength > 0)
                    {
                        strBuilder.Append(Environment.NewLine);
                        curLineLength = 0;
                    }
 
                    // Over-long parts are cut into pieces of width - 1 characters plus "-". With
                    // width 5, "abcdefgh" gives "abcd-", a newline, then "efgh" continues on the
                    // next line.
                    while (word.Length > width)
                    {
                        strBuilder.Append(word.Substring(0, width - 1) + "-");
                        word = word.Substring(width - 1);
 
                        strBuilder.Append(Environment.NewLine);
                    }
 
                    // Drops leading spaces, so a space part that starts a new line becomes "".
                    word = word.TrimStart();
                }

                strBuilder.Append(word);
                curLineLength += word.Length;
            }
            return strBuilder.ToString();
        }

        public static float RandomBetween(float min, float max)
        {
            // The result lies in [min, max), because NextDouble returns a value in [0, 1).
            return min + (float)random.NextDouble() * (max - min);
        }  

        public static float DistanceM(Matrix m1, Matrix m2)
        {
            // Only the translation parts count, so rotation and scale in the matrices do not
            // matter.
            Vector3 vector = m1.Translation - m2.Translation;
            float distance = (float)Math.Sqrt((vector.X * vector.X) + (vector.Y * vector.Y) + (vector.Z * vector.Z));
            return distance;
        }

        public static float Distance(Vector3 v1, Vector3 v2)
        {
            Vector3 vector = v1 - v2;
            float distance = (float)Math.Sqrt((vector.X * vector.X) + (vector.Y * vector.Y) + (vector.Z * vector.Z));
            return distance;
        }

        public static Vector3 VectorAbs(Vector3 NonAbs)
        {
            return new Vector3(Math.Abs(NonAbs.X), Math.Abs(NonAbs.Y), Math.Abs(NonAbs.Z));
        }

        public static Vector3 PointTo(Vector3 OwnPos, Vector3 TargetPos)
        {
            // Unit vector pointing from TargetPos toward OwnPos.
            Vector3 facingVec = OwnPos - TargetPos;
            facingVec.Normalize();
            return facingVec;
        }

        /// <summary>
        /// Builds a rotation-only matrix with rows R, E and -L. R is the side axis, U × D. L is D
        /// with its component along U removed, so the facing direction stays level with U. E is the
        /// corrected up. In XNA, Matrix.Forward returns the negated third row, which is L. So
        /// Forward is the direction from P toward O, flattened against U; Right is R and Up is E.
        /// </summary>
        public static Matrix RotateToFace(Vector3 O, Vector3 P, Vector3 U)
        {
            Vector3 D = O - P;      
            D.Normalize();          

            Vector3 R = Vector3.Cross(U, D);
            Vector3.Normalize(ref R, out R);
            Vector3 L = Vector3.Cross(R, U);
            Vector3.Normalize(ref L, out L);
            Vector3 E = Vector3.Cross(L, R);

            return new Matrix(R.X, R.Y, R.Z, 0, 
                                E.X, E.Y, E.Z, 0, 
                                -L.X, -L.Y, -L.Z, 0, 
                                0, 0, 0, 1);
        }

        public static Quaternion GetRotation(Vector3 source, Vector3 dest, Vector3 up)
        {
            // The ±1 checks and Math.Acos assume source and dest are unit length.
            float dot = Vector3.Dot(source, dest);

            if (Math.Abs(dot - (-1.0f)) < 0.000001f)
            {
                // vector a and b point exactly in the opposite direction, 
                // so it is a 180 degrees turn around the up-axis
                return Quaternion.CreateFromAxisAngle(up, MathHelper.ToRadians(180.0f));
            }

            if (Math.Abs(dot - (1.0f)) < 0.000001f)
            {
                // vector a and b point exactly in the same direction, 
                // so we return the identity quaternion
                return Quaternion.Identity;
            }

            // The angle comes from the dot product and the axis from the cross product. The
            // opposite-direction case is handled above because its cross product is zero and gives
            // no axis.
            float rotAngle = (float)Math.Acos(dot);
            Vector3 rotAxis = Vector3.Cross(source, dest);
            rotAxis = Vector3.Normalize(rotAxis);

            return Quaternion.CreateFromAxisAngle(rotAxis, rotAngle);
        }
    }
}
