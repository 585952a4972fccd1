/*
 * Tests for the game's data-file helpers: the Encrypter round trip, StringStorage key-value
 * loading, lookup and saving, and the unit table lookup by id. Each file-based test writes its
 * input into its own fresh temporary subdirectory, so no test reads another's files.
 */
using System;
using System.IO;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.Map;
using Xunit;

namespace Game.Tests
{
    public class DataFileTests
    {
        [Fact]
        public void EncrypterRoundTripRestoresTheFile()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string plain = Path.Combine(dir, "plain.txt"), secret = Path.Combine(dir, "secret"), back = Path.Combine(dir, "back.txt");
            File.WriteAllText(plain, "SKR\n0\n1.5\n");
            Encrypter.EncryptFile(plain, secret);
            // The encrypted bytes must differ from the plain bytes, so a copy that leaves the file
            // unchanged fails before decryption is checked.
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(secret));
            Encrypter.DecryptFile(secret, back);
            Assert.Equal("SKR\n0\n1.5\n", File.ReadAllText(back));
        }

        [Fact]
        public void StringStorageLooksUpKeysAndFallsBackToError()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // The middle line has no '=' and must not stop loading, and the last line has two, so
            // the expected "Leave=now" shows that only the first '=' splits key from value.
            File.WriteAllText(Path.Combine(dir, "Menu.mnwtxt"), "Title=Main Menu\nno separator here\nExit=Leave=now\n");
            var strings = new StringStorage();
            // The path has no .mnwtxt extension even though the file on disk carries it, and the
            // lookups below still find its keys.
            strings.LoadLanguageNoStartupPath(Path.Combine(dir, "Menu"));
            Assert.Equal("Main Menu", strings.GetString("Title"));
            Assert.Equal("Leave=now", strings.GetString("Exit"));
            Assert.Equal("Error.", strings.GetString("Missing"));
            // Setting a key that was never loaded does not add it, so the lookup still gives the
            // "Error." fallback.
            strings.SetString("Unknown", "x");
            Assert.Equal("Error.", strings.GetString("Unknown"));
        }

        [Fact]
        public void StringStorageSavesWhatItLoaded()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "Config.mnwtxt"), "MouseSens=10\nVSync=Enabled\n");
            var options = new StringStorage();
            options.LoadLanguageNoStartupPath(Path.Combine(dir, "Config"));
            options.SetString("MouseSens", "15");
            // The file is saved over its own source and loaded again, so the changed MouseSens and
            // the untouched VSync must both survive the write.
            options.SaveFile(Path.Combine(dir, "Config.mnwtxt"));
            options.LoadLanguageNoStartupPath(Path.Combine(dir, "Config"));
            Assert.Equal("15", options.GetString("MouseSens"));
            Assert.Equal("Enabled", options.GetString("VSync"));
        }

        // A unit's id is its place in the unit table; Sitting_Guy_2..5 stand as Sitting_Guy.
        [Fact]
        public void EachUnitIdLooksUpItsOwnTableEntry()
        {
            // Casting each enum value to int gives the table index, and the returned entry must
            // carry that same id back.
            foreach (TypeCollections.Unit_ID id in Enum.GetValues<TypeCollections.Unit_ID>())
                if (!id.ToString().StartsWith("Sitting_Guy_"))
                    Assert.Equal(id, TypeCollections.SetDataFromUnitID((int)id).Unit_Identifier);
        }
    }
}
