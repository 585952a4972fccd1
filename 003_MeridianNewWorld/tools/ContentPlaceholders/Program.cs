// Placeholder generator, run by the game's build (README: "Content"). The game's art, sound and
// engine scenes are not in the repository, so every asset the code loads gets a blank stand-in:
// one MonoGame XNB file (DesktopGL, format 5, uncompressed) per "Type name" line of Assets.txt.
// It also encrypts the default commander profile with the game's own Encrypter, and writes the
// shipped maps (see Maps below) in MapLoader's layout, encrypted the same way.
// Usage: ContentPlaceholders <asset list> <content folder> [<plain profile> <encrypted profile> [<maps folder>]]
using System;
using System.IO;
using System.Text;
using Meridian___New_World.Engine.Map;

namespace ContentPlaceholders
{
    static class Program
    {
        const string Xna = "Microsoft.Xna.Framework.Content.";

        static int Main(string[] args)
        {
            int count = 0;
            foreach (string line in File.ReadAllLines(args[0]))
            {
                if (line.Trim().Length == 0)
                    continue;
                int space = line.IndexOf(' ');
                string type = line.Substring(0, space), name = line.Substring(space + 1).Trim();
                // The music is XACT (settings, sound bank, wave bank), not XNB.
                if (type == "XactMusic")
                {
                    Xact.WriteMusic(Path.Combine(args[1], name), Path.GetFileName(name), 1);
                    count++;
                    continue;
                }
                byte[] xnb = Placeholder(type, name);
                // Fonts are built by the content builder (Fonts/Fonts.mgcb), not here.
                if (xnb == null)
                    continue;
                string path = Path.Combine(args[1], name.Replace('\\', '/') + ".xnb");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, xnb);
                count++;
            }
            if (args.Length > 3)
                Encrypter.EncryptFile(args[2], args[3]);
            if (args.Length > 4)
                WriteMaps(args[4]);
            Console.WriteLine("ContentPlaceholders: " + count + " placeholders in " + args[1]);
            return 0;
        }

        // The shipped maps: file (under Maps/), header ("SKR" skirmish, "" custom game), tileset,
        // start tiles (player n at index n-1; each gets a Shardium_Mine, the start marker, a
        // Power_Plant, an Infantry_Barracks, a Trooper and two Chimeras, which a deathmatch equips
        // as miners), then one Shardium and a Shardium field per start. No locations and no script (deathmatch).
        static readonly (string File, string Header, int Tileset, int[] Starts)[] Maps =
        {
            ("Skirmish/Twin Rivers", "SKR", 0, new[] { 20, 20, 107, 107 }),
            ("Skirmish/Dune Cross", "SKR", 1, new[] { 20, 64, 107, 64, 64, 20, 64, 107 }),
            ("Frozen Pass", "", 2, new[] { 24, 100, 104, 28 }),
        };

        // The campaign missions (under Maps/Campaign/, header "CMP"): units {id, tileX, tileZ,
        // player} and locations {x, z, width, height}. They hold no script lines, so MapLoader
        // runs Scripts/Campaign/<name>.MNWScript, copied beside the exe.
        static readonly (string File, int Tileset, int[] Units, int[] Locations)[] Missions =
        {
            // The player's mine, power plant, light factory, two troopers and a Chimera, Shardium;
            // an enemy outpost of two troopers. Location 0 is the landing zone, 1 the outpost.
            ("Campaign/Campaign1", 0, new[] { 0, 20, 20, 1, 1, 20, 26, 1, 4, 16, 30, 1, 15, 24, 24, 1, 15, 26, 24, 1, 9, 24, 27, 1,
                12, 27, 20, 1, 9999, 27, 20, 1, 15, 44, 40, 2, 15, 46, 40, 2 }, new[] { 30, 22, 6, 6, 40, 36, 10, 10 }),
            ("Campaign/Campaign2", 1, new[] { 0, 20, 100, 1, 15, 24, 104, 1, 15, 26, 104, 1, 15, 100, 100, 2 },
                new[] { 96, 96, 8, 8 }),
            // The main menu's promo mission: the player's mine, power plant, light factory, two
            // troopers and a Chimera, Shardium; an enemy outpost of three troopers (location 0).
            ("Campaign/TracesS22", 2, new[] { 0, 20, 20, 1, 1, 20, 26, 1, 4, 16, 30, 1, 15, 24, 24, 1, 15, 26, 24, 1,
                9, 24, 27, 1, 12, 27, 20, 1, 9999, 27, 20, 1, 15, 96, 96, 2, 15, 98, 96, 2, 15, 97, 98, 2 }, new[] { 90, 90, 12, 12 }),
        };

        // MapLoader.LoadMap's layout, one value a line: [header], tileset, 128x128 heights (index
        // z*128+x), 128x128 layer bytes (x outer), units {id, tileX, tileZ, player} (9999 is a
        // Shardium field), locations {x, z, width, height, name}, script length 0, then decor
        // {type, x, y, z, dir, size} to the end. With no locations the skirmish preview reads the same file alike: it takes
        // the location count as its decor count and stops at the script length.
        static void WriteMaps(string folder)
        {
            foreach (var map in Maps)
            {
                int starts = map.Starts.Length / 2;
                int[] units = new int[starts * 32];
                for (int p = 0; p < starts; p++)
                {
                    int sx = map.Starts[p * 2], sz = map.Starts[p * 2 + 1];
                    int dx = sx < 64 ? 1 : -1, dz = sz < 64 ? 1 : -1;
                    new[] { 0, sx, sz, p + 1, 15, sx + 4 * dx, sz + 4 * dz, p + 1, 1, sx, sz + 7 * dz, p + 1,
                        3, sx + 9 * dx, sz + 9 * dz, p + 1, 9, sx + 4 * dx, sz, p + 1, 9, sx + 4 * dx, sz - 2 * dz, p + 1,
                        12, sx + 7 * dx, sz, p + 1, 9999, sx + 7 * dx, sz, p + 1 }.CopyTo(units, p * 32);
                }
                WriteMap(folder, map.File, map.Header, map.Tileset, units, new int[0]);
            }
            foreach (var map in Missions)
                WriteMap(folder, map.File, "CMP", map.Tileset, map.Units, map.Locations);
        }

        static void WriteMap(string folder, string file, string header, int tileset, int[] units, int[] locations)
        {
            StringBuilder t = new StringBuilder();
            if (header.Length > 0)
                t.AppendLine(header);
            t.AppendLine(tileset.ToString());
            for (int z = 0; z < 128; z++)
                for (int x = 0; x < 128; x++)
                    t.AppendLine(Height(x, z).ToString(System.Globalization.CultureInfo.InvariantCulture));
            for (int x = 0; x < 128; x++)
                for (int z = 0; z < 128; z++)
                    t.AppendLine(((x / 16 + z / 16) % 4).ToString());
            t.AppendLine((units.Length / 4).ToString());
            foreach (int u in units)
                t.AppendLine(u.ToString());
            t.AppendLine((locations.Length / 4).ToString());
            for (int i = 0; i < locations.Length; i++)
                t.AppendLine(locations[i] + (i % 4 == 3 ? "\nLocation" + i / 4 : ""));
            t.AppendLine("0");
            // Decor: a ring of scenery around the middle of the map.
            for (int i = 0; i < 12; i++)
            {
                double a = i * Math.PI / 6;
                int x = 64 + (int)Math.Round(Math.Cos(a) * 30), z = 64 + (int)Math.Round(Math.Sin(a) * 30);
                t.AppendLine(i % 4 + "\n" + x * 64 + "\n" + Height(x, z) + "\n" + z * 64 + "\n" + i * 30 + "\n" + (1 + i % 3));
            }
            string path = Path.Combine(folder, file + ".mnwmap");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".txt", t.ToString());
            Encrypter.EncryptFile(path + ".txt", path);
            File.Delete(path + ".txt");
        }

        // Units walk only on the flat level (2048, where the map editor places the ground); a rock
        // ridge across the middle (tiles 60..67 by 44..83) stands 128 higher and blocks the way.
        static int Height(int x, int z)
        {
            return x >= 60 && x < 68 && z >= 44 && z < 84 ? 2176 : 2048;
        }

        static byte[] Placeholder(string type, string name)
        {
            switch (type)
            {
                case "Texture2D": return Xnb(new[] { Xna + "Texture2DReader" }, 0, w => Texture2D(w, name));
                case "Texture3D": return Xnb(new[] { Xna + "Texture3DReader" }, 0, Texture3D);
                case "SoundEffect": return Xnb(new[] { Xna + "SoundEffectReader" }, 0, SoundEffect);
                case "Effect": return Xnb(new[] { Xna + "EffectReader" }, 0, w => { byte[] e = Effect(); w.Write(e.Length); w.Write(e); });
                case "Model": return Model(name);
                case "Scene": return Blank("SynapseGaming.LightingSystem.Content.SceneReader, SunBurn");
                case "SceneEnvironment": return Blank("SynapseGaming.LightingSystem.Content.SceneEnvironmentReader, SunBurn");
                case "SasEffect": return Blank("SynapseGaming.LightingSystem.Content.SasEffectReader, SunBurn");
                case "ContentRepository": return Blank("SynapseGaming.LightingSystem.Content.ContentRepositoryReader, SunBurn");
                case "SkinnedModel": return Blank("SgMotion.Content.SkinnedModelReader, SgMotion");
                case "SpriteFont": return null;
            }
            throw new InvalidDataException("No placeholder for content type " + type + " (" + name + ")");
        }

        // XNB container: header, the list of type readers, the shared resource count, then the
        // asset as reader index (1-based) and payload; the body writes any shared resources after it.
        static byte[] Xnb(string[] readers, int sharedResources, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("XNBd"));
            w.Write((byte)5);
            w.Write((byte)0);
            w.Write(0);
            w.Write7BitEncodedInt(readers.Length);
            foreach (string reader in readers)
            {
                w.Write(reader);
                w.Write(0);
            }
            w.Write7BitEncodedInt(sharedResources);
            w.Write7BitEncodedInt(1);
            body(w);
            w.Flush();
            byte[] bytes = ms.ToArray();
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 6);
            return bytes;
        }

        // A stand-in type whose reader reads nothing.
        static byte[] Blank(string reader)
        {
            return Xnb(new[] { reader }, 0, w => { });
        }

        // 4x4, Color format, premultiplied alpha. GUI art is drawn by SpriteBatch over other GUI
        // art, so a dark translucent grey keeps panels and buttons visible and text readable. The
        // game's two plain squares (a fade to black, a square it tints) keep their names' colour.
        static void Texture2D(BinaryWriter w, string name)
        {
            byte[] rgba = { 64, 64, 64, 128 };
            if (name.Replace('\\', '/') == "Textures/BlackSquare")
                rgba = new byte[] { 0, 0, 0, 255 };
            else if (name.Replace('\\', '/') == "Textures/Square")
                rgba = new byte[] { 255, 255, 255, 255 };
            w.Write(0);
            w.Write(4);
            w.Write(4);
            w.Write(1);
            w.Write(4 * 4 * 4);
            for (int i = 0; i < 16; i++)
                w.Write(rgba);
        }

        // 2x2x2 mid-grey noise volume, Color format.
        static void Texture3D(BinaryWriter w)
        {
            w.Write(0);
            w.Write(2);
            w.Write(2);
            w.Write(2);
            w.Write(1);
            w.Write(2 * 2 * 2 * 4);
            for (int i = 0; i < 8; i++)
                w.Write(new byte[] { 128, 128, 128, 255 });
        }

        // 0.1 s of silence: 16-bit mono PCM at 22050 Hz (WAVEFORMATEX header).
        static void SoundEffect(BinaryWriter w)
        {
            const int rate = 22050, samples = rate / 10;
            w.Write(18);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            w.Write(rate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write((short)0);
            w.Write(samples * 2);
            w.Write(new byte[samples * 2]);
            w.Write(0);
            w.Write(samples);
            w.Write(100);
        }

        // One root bone and one mesh with one part, as the callers expect (Bones, Meshes[0],
        // MeshParts[0], mesh.Effects holding a BasicEffect). Models\Plane is the flat 2x2 quad the
        // game lays on the ground for markers; every other model is a single degenerate triangle
        // that draws nothing.
        static byte[] Model(string name)
        {
            bool plane = name.Replace('\\', '/') == "Models/Plane";
            string[] readers = { Xna + "ModelReader", Xna + "StringReader", Xna + "VertexBufferReader",
                Xna + "VertexDeclarationReader", Xna + "IndexBufferReader", Xna + "BasicEffectReader" };
            return Xnb(readers, 3, w =>
            {
                w.Write(1u);                        // bones
                w.Write7BitEncodedInt(2);
                w.Write("Root");
                WriteMatrixIdentity(w);
                w.Write((byte)0);                   // parent: none
                w.Write(0u);                        // children
                // The dropship's second mesh takes its own effect (Dropship.cs).
                int meshes = name.Replace('\\', '/') == "Models/Army/Dropship" ? 2 : 1;
                w.Write(meshes);
                for (int m = 0; m < meshes; m++)
                {
                    w.Write7BitEncodedInt(2);
                    w.Write("Mesh");
                    w.Write((byte)1);                   // parent bone: Root
                    w.Write(0f); w.Write(0f); w.Write(0f); w.Write(plane ? 1.5f : 0f);
                    w.Write7BitEncodedInt(0);           // tag
                    w.Write(1);                         // parts
                    w.Write(0);
                    w.Write(plane ? 4 : 3);
                    w.Write(0);
                    w.Write(plane ? 4 : 1);
                    w.Write7BitEncodedInt(0);           // tag
                    w.Write7BitEncodedInt(1);           // vertex buffer: shared resource 1
                    w.Write7BitEncodedInt(2);           // index buffer
                    w.Write7BitEncodedInt(3);           // effect
                }
                w.Write((byte)1);                   // root bone
                w.Write7BitEncodedInt(0);           // tag

                // Shared resource 1: VertexPositionNormalTexture vertices.
                w.Write7BitEncodedInt(3);
                w.Write(32);
                w.Write(3);
                w.Write(0); w.Write(2); w.Write(0); w.Write(0);    // Vector3 Position
                w.Write(12); w.Write(2); w.Write(3); w.Write(0);   // Vector3 Normal
                w.Write(24); w.Write(1); w.Write(2); w.Write(0);   // Vector2 TextureCoordinate
                float[][] vertices = plane
                    ? new[] { new float[] { -1, 1, 0, 0 }, new float[] { 1, 1, 1, 0 }, new float[] { -1, -1, 0, 1 }, new float[] { 1, -1, 1, 1 } }
                    : new[] { new float[] { 0, 0, 0, 0 }, new float[] { 0, 0, 0, 0 }, new float[] { 0, 0, 0, 0 } };
                w.Write((uint)vertices.Length);
                foreach (float[] v in vertices)
                {
                    w.Write(v[0]); w.Write(v[1]); w.Write(0f);
                    w.Write(0f); w.Write(0f); w.Write(1f);
                    w.Write(v[2]); w.Write(v[3]);
                }

                // Shared resource 2: 16-bit indices.
                // The quad's two triangles are listed in both windings, so it shows from either side.
                short[] indices = plane ? new short[] { 0, 1, 2, 1, 3, 2, 0, 2, 1, 1, 2, 3 } : new short[] { 0, 1, 2 };
                w.Write7BitEncodedInt(5);
                w.Write(true);
                w.Write(indices.Length * 2);
                foreach (short i in indices)
                    w.Write(i);

                // Shared resource 3: a white, untextured BasicEffect.
                w.Write7BitEncodedInt(6);
                w.Write("");
                w.Write(1f); w.Write(1f); w.Write(1f);
                w.Write(0f); w.Write(0f); w.Write(0f);
                w.Write(0f); w.Write(0f); w.Write(0f);
                w.Write(16f);
                w.Write(1f);
                w.Write(false);
            });
        }

        static void WriteMatrixIdentity(BinaryWriter w)
        {
            for (int i = 0; i < 16; i++)
                w.Write(i % 5 == 0 ? 1f : 0f);
        }

        static byte[] effect;

        // MonoGame's own compiled BasicEffect (OpenGL), with the parameters and the technique the
        // game's four effects are asked for added, so that every lookup finds an entry. The added
        // parameters feed no shader: these effects draw nothing visible.
        static byte[] Effect()
        {
            if (effect != null)
                return effect;
            MemoryStream source = new MemoryStream();
            using (Stream s = typeof(Microsoft.Xna.Framework.Game).Assembly.GetManifestResourceStream(
                "Microsoft.Xna.Framework.Platform.Graphics.Effect.Resources.BasicEffect.ogl.mgfxo"))
                s.CopyTo(source);
            byte[] b = source.ToArray();
            BinaryReader r = new BinaryReader(new MemoryStream(b));
            r.BaseStream.Position = 10;
            int buffers = r.ReadInt32();
            for (int i = 0; i < buffers; i++)
            {
                r.ReadString();
                r.ReadInt16();
                int n = r.ReadInt32();
                r.BaseStream.Position += n * 6;
            }
            int shaders = r.ReadInt32();
            for (int i = 0; i < shaders; i++)
                SkipShader(r);
            int parametersAt = (int)r.BaseStream.Position;
            int parameters = r.ReadInt32();
            for (int i = 0; i < parameters; i++)
                SkipParameter(r);
            int techniquesAt = (int)r.BaseStream.Position;
            int techniques = r.ReadInt32();
            int firstTechnique = (int)r.BaseStream.Position;
            r.ReadString();
            int firstTechniqueBody = (int)r.BaseStream.Position;
            SkipTechniqueBody(r);
            int firstTechniqueEnd = (int)r.BaseStream.Position;
            for (int i = 1; i < techniques; i++)
            {
                r.ReadString();
                SkipTechniqueBody(r);
            }
            int end = (int)r.BaseStream.Position;

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(b, 0, parametersAt);
            w.Write(parameters + 9);
            w.Write(b, parametersAt + 4, techniquesAt - parametersAt - 4);
            WriteParameter(w, 0, 3, "Timer", 1, 1, 0);                 // Holo
            WriteParameter(w, 3, 7, "NoiseTex", 0, 0, 0);
            WriteParameter(w, 2, 3, "worldViewProjection", 4, 4, 0);   // SkyBox
            WriteParameter(w, 3, 7, "baseTexture", 0, 0, 0);
            WriteParameter(w, 2, 3, "world_matrices", 4, 4, 3);        // Thruster flames
            WriteParameter(w, 1, 3, "thrust_color", 1, 4, 2);
            WriteParameter(w, 0, 3, "ticks", 1, 1, 0);
            WriteParameter(w, 3, 8, "noise_texture", 0, 0, 0);
            WriteParameter(w, 3, 7, "mask_texture", 0, 0, 0);
            w.Write(techniques + 1);
            w.Write(b, firstTechnique, end - firstTechnique);
            w.Write("thrust_technique");
            w.Write(b, firstTechniqueBody, firstTechniqueEnd - firstTechniqueBody);
            w.Write(b, end, b.Length - end);
            w.Flush();
            effect = ms.ToArray();
            // A key of its own: the device caches effects by this key, and the stock BasicEffect
            // already holds MonoGame's.
            BitConverter.GetBytes(0x4D4E5750).CopyTo(effect, 6);
            return effect;
        }

        static void SkipShader(BinaryReader r)
        {
            r.ReadBoolean();
            int length = r.ReadInt32();
            r.BaseStream.Position += length;
            int samplers = r.ReadByte();
            for (int i = 0; i < samplers; i++)
            {
                r.BaseStream.Position += 3;
                if (r.ReadBoolean())
                    r.BaseStream.Position += 3 + 4 + 1 + 4 + 4 + 4;
                r.ReadString();
                r.ReadByte();
            }
            int cbuffers = r.ReadByte();
            r.BaseStream.Position += cbuffers;
            int attributes = r.ReadByte();
            for (int i = 0; i < attributes; i++)
            {
                r.ReadString();
                r.BaseStream.Position += 4;
            }
        }

        static void SkipParameter(BinaryReader r)
        {
            r.ReadByte();
            int type = r.ReadByte();
            r.ReadString();
            r.ReadString();
            r.ReadInt32();
            int rows = r.ReadByte(), columns = r.ReadByte();
            int elements = r.ReadInt32();
            for (int i = 0; i < elements; i++)
                SkipParameter(r);
            int members = r.ReadInt32();
            for (int i = 0; i < members; i++)
                SkipParameter(r);
            if (elements == 0 && members == 0 && type >= 1 && type <= 3)
                r.BaseStream.Position += rows * columns * 4;
        }

        static void SkipTechniqueBody(BinaryReader r)
        {
            r.ReadInt32();
            int passes = r.ReadInt32();
            for (int i = 0; i < passes; i++)
            {
                r.ReadString();
                r.ReadInt32();
                r.BaseStream.Position += 8;
                if (r.ReadBoolean())
                    r.BaseStream.Position += 3 + 4 + 3 + 4 + 4;
                if (r.ReadBoolean())
                    r.BaseStream.Position += 4 + 1 + 1 + 1 + 4 + 1 + 1 + 1 + 1 + 4 + 1 + 4 + 1;
                if (r.ReadBoolean())
                    r.BaseStream.Position += 1 + 4 + 1 + 1 + 1 + 4;
            }
        }

        // class: 0 scalar, 1 vector, 2 matrix, 3 object; type: 3 single, 7 texture2D, 8 texture3D.
        // An array (elements > 0) holds that many copies of the same parameter.
        static void WriteParameter(BinaryWriter w, byte cls, byte type, string name, int rows, int columns, int elements)
        {
            w.Write(cls);
            w.Write(type);
            w.Write(name);
            w.Write("");
            w.Write(0);
            w.Write((byte)rows);
            w.Write((byte)columns);
            w.Write(elements);
            for (int i = 0; i < elements; i++)
                WriteParameter(w, cls, type, "", rows, columns, 0);
            w.Write(0);
            if (elements == 0 && type == 3)
                w.Write(new byte[rows * columns * 4]);
        }
    }
}
