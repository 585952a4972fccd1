// XACT music placeholders (README: "Content"). The game's music is played through XACT
// (Engine/Audio/MusicCollection.cs): per music type a settings file <Type>.xgs with the category
// "Music", a sound bank "Sound Bank.xsb" whose cues <Type>0 .. <Type><n-1> each play one wave, and
// a wave bank "Wave Bank.xwb" holding those waves. Here every wave is a tenth of a second of
// silence, in the layouts that MonoGame 3.8.3's AudioEngine, SoundBank and WaveBank read.
using System.IO;
using System.Text;

namespace ContentPlaceholders
{
    static class Xact
    {
        public static void WriteMusic(string dir, string type, int count)
        {
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, type + ".xgs"), Settings());
            File.WriteAllBytes(Path.Combine(dir, "Sound Bank.xsb"), SoundBank(type, count));
            File.WriteAllBytes(Path.Combine(dir, "Wave Bank.xwb"), WaveBank(count));
        }

        // Header of 77 bytes, one category (10 bytes) and its name; no variables, curves or DSP.
        static byte[] Settings()
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write(0x46534758u);                        // "XGSF"
            w.Write((ushort)0); w.Write((ushort)42); w.Write((ushort)0); w.Write(0u); w.Write(0u); w.Write((byte)1);
            w.Write((ushort)1); w.Write((ushort)0);      // categories, variables
            w.Write((ushort)0); w.Write((ushort)0);
            w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); // curves, DSP presets, DSP parameters
            w.Write(77u); w.Write(93u);                  // categories, variables
            w.Write(0u); w.Write(0u); w.Write(0u); w.Write(0u);
            w.Write(87u); w.Write(93u);                  // category names, variable names
            w.Write(0u); w.Write(0u); w.Write(0u);
            w.Write((byte)255); w.Write((ushort)0); w.Write((ushort)0); w.Write((byte)0); w.Write((ushort)0);
            w.Write((byte)180); w.Write((byte)1);        // 0 dB, background music
            w.Write(Encoding.ASCII.GetBytes("Music\0"));
            return m.ToArray();
        }

        // Header of 74 bytes, the wave bank's name, the cue names, the simple cues (5 bytes each)
        // and their sounds (12 bytes each: category 0, 0 dB, wave i of wave bank 0).
        static byte[] SoundBank(string type, int count)
        {
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < count; i++)
                names.Append(type + i + "\0");
            byte[] nameBytes = Encoding.ASCII.GetBytes(names.ToString());
            uint waveBankNames = 74, cueNames = waveBankNames + 64, cues = cueNames + (uint)nameBytes.Length, sounds = cues + 5u * (uint)count;

            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write(0x4B424453u);                        // "SDBK"
            w.Write((ushort)0); w.Write((ushort)43); w.Write((ushort)0); w.Write(0u); w.Write(0u); w.Write((byte)1);
            w.Write((ushort)count); w.Write((ushort)0);  // simple cues, complex cues
            w.Write((ushort)0); w.Write((ushort)0);
            w.Write((byte)1); w.Write((ushort)count);    // wave banks, sounds
            w.Write((ushort)nameBytes.Length); w.Write((ushort)0);
            w.Write(cues); w.Write(0u); w.Write(cueNames);
            w.Write(0u); w.Write(0u); w.Write(0u);
            w.Write(waveBankNames); w.Write(0u); w.Write(0u); w.Write(0u);
            w.Write(Encoding.ASCII.GetBytes("Wave Bank".PadRight(64, '\0')));
            w.Write(nameBytes);
            for (int i = 0; i < count; i++)
            {
                w.Write((byte)0); w.Write(sounds + 12u * (uint)i);
            }
            for (int i = 0; i < count; i++)
            {
                w.Write((byte)0); w.Write((ushort)0); w.Write((byte)180); w.Write((short)0); w.Write((byte)0); w.Write((ushort)0);
                w.Write((ushort)i); w.Write((byte)0);
            }
            return m.ToArray();
        }

        // Version 46: header (52 bytes), bank data (84 bytes), one 24-byte entry per wave, then the
        // waves: 16-bit mono PCM at 44100 Hz, 4410 silent samples each.
        static byte[] WaveBank(int count)
        {
            const int WaveBytes = 8820;
            int entries = 136, data = entries + 24 * count;
            int format = 0 | (1 << 2) | (44100 << 5) | (2 << 23);

            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46); w.Write(44);
            w.Write(52); w.Write(84);                    // bank data
            w.Write(entries); w.Write(24 * count);       // entry metadata
            w.Write(0); w.Write(0);                      // seek tables
            w.Write(0); w.Write(0);                      // entry names
            w.Write(data); w.Write(WaveBytes * count);   // wave data
            w.Write(0); w.Write(count);                  // flags, entries
            w.Write(Encoding.ASCII.GetBytes("Wave Bank".PadRight(64, '\0')));
            w.Write(24); w.Write(64); w.Write(4);        // entry size, name size, alignment
            for (int i = 0; i < count; i++)
            {
                w.Write(0); w.Write(format); w.Write(WaveBytes * i); w.Write(WaveBytes); w.Write(0); w.Write(0);
            }
            w.Write(new byte[WaveBytes * count]);
            return m.ToArray();
        }
    }
}
