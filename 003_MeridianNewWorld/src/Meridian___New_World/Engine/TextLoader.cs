/*
 * Reads a translation file of "Index=translation" lines and returns either the keys or the
 * translations in file order. Calling it once with each flag value gives two lists whose positions
 * match, since both skip the same lines without "=". File names containing "Russ" are read as
 * UTF-8, and others with the system default encoding. In both cases a byte order mark, if present,
 * overrides the chosen encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace Meridian___New_World.Engine
{
    class TextLoader
    {
        public static List<String> LoadTranslationFile(String FileName, bool LoadIndexes_true_LoadTranslation_false)
        {
            List<String> OurStringListE = new List<String>();


            if (!FileName.Contains("Russ"))
            {
                // The true argument lets a byte order mark at the start of the file override
                // Encoding.Default.
                using (StreamReader sr = new StreamReader(FileName, Encoding.Default, true))
                {
                    /* Note:    = is delimiter.
                     * Index=translation */

                    while (!sr.EndOfStream)
                    {
                        string tempStringData = sr.ReadLine();
                        if (!tempStringData.Contains("="))
                            continue;
                        // Splits at the first "=": "Yes=Oui=x" gives Index "Yes" and Trans
                        // "Oui=x", and "=abc" gives an empty Index. Duplicate keys are all kept.
                        string Index = tempStringData.Remove(tempStringData.IndexOf("="), tempStringData.Length - tempStringData.IndexOf("="));
                        string Trans = tempStringData.Remove(0, tempStringData.IndexOf("=") + 1);

                        // Exactly one part is added per line with "=", so both modes return lists
                        // of the same length.
                        if (LoadIndexes_true_LoadTranslation_false)
                            OurStringListE.Add(Index);

                        if (!LoadIndexes_true_LoadTranslation_false)
                            OurStringListE.Add(Trans);
                    }
                }
            }

            if (FileName.Contains("Russ"))
            {
                // Same parsing as above; only the encoding differs for these files.
                using (StreamReader sr = new StreamReader(FileName, Encoding.UTF8, true))
                {
                    /* Note:    = is delimiter.
                     * Index=translation */

                    while (!sr.EndOfStream)
                    {
                        string tempStringData = sr.ReadLine();
                        if (!tempStringData.Contains("="))
                            continue;
                        string Index = tempStringData.Remove(tempStringData.IndexOf("="), tempStringData.Length - tempStringData.IndexOf("="));
                        string Trans = tempStringData.Remove(0, tempStringData.IndexOf("=") + 1);

                        if (LoadIndexes_true_LoadTranslation_false)
                            OurStringListE.Add(Index);

                        if (!LoadIndexes_true_LoadTranslation_false)
                            OurStringListE.Add(Trans);
                    }
                }
            }


            return OurStringListE;
        }
    }
}
