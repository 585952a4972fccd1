using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Meridian___New_World;
using Meridian___New_World.Engine.GUI;
using Meridian___New_World.Engine.Map;
using Meridian___New_World.Engine.Screens;
using Microsoft.Xna.Framework;
using Xunit;

// The games run one at a time: each owns the window, the audio and HOME.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class MenuTests
    {
        // Runs a user's steps on the running game once the main menu shows: step(game, frame) is
        // called last in every frame after that and ends the game when it returns true (or after 900 frames).
        class Steps : GameComponent
        {
            readonly Main game;
            readonly Func<Main, int, bool> step;
            int frames, menuFrames = -1;

            public Steps(Main game, Func<Main, int, bool> step) : base(game) { this.game = game; this.step = step; UpdateOrder = int.MaxValue; }

            public override void Update(GameTime gameTime)
            {
                if (menuFrames < 0 && game.Menu != null && game.Menu.Visible && game.Menu.MainMenu_ButtonSet[0].Visible)
                    menuFrames = 0;
                if ((menuFrames >= 0 && step(game, menuFrames++)) || ++frames > 900)
                    game.Exit();
            }
        }

        static Main Play(Func<Main, int, bool> step)
        {
            Main game = new Main();
            game.Components.Add(new Steps(game, step));
            game.Run();
            return game;
        }

        // Each test keeps its options and saves in a Documents folder of its own. The games are not
        // disposed (see StartTests).
        public MenuTests()
        {
            string home = Path.Combine(Path.GetTempPath(), "MeridianTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
        }

        [Fact]
        public void ControlsOptionAppliedIsKeptAndReadOnTheNextStart()
        {
            Play((g, f) =>
            {
                g.CamSlide = true;                                 // the controls screen's camera slide box
                g.Menu.Options_Graphics_Scrn.SaveOptions(false);   // what its Apply button calls
                return true;
            });
            Assert.True(Play((g, f) => true).CamSlide);
        }

        [Fact]
        public void CreditsFromTheMainMenuEndAndReturnToIt()
        {
            bool started = false;
            Main game = Play((g, f) =>
            {
                if (f == 1) g.Menu.MainMenu_ButtonSet[4].Clicked = true;   // Credits
                started |= !g.IsMouseVisible;                              // the credits hide the mouse
                return started && g.CutScene.Ended && g.Menu.MainMenu_ButtonSet[0].Visible;
            });
            Assert.True(started && game.CutScene.Ended && game.Menu.MainMenu_ButtonSet[0].Visible);
        }

        // A flat deathmatch map in MapLoader's format (tileset, 128x128 heights, 128x128 layers,
        // units, no locations, no script): a shardium mine for player 1 and a power plant for 2.
        static void WriteMap(string name)
        {
            List<string> lines = new List<string> { "0" };
            lines.AddRange(Enumerable.Repeat("2048", 128 * 128));
            lines.AddRange(Enumerable.Repeat("0", 128 * 128));
            lines.AddRange(new[] { "2", "0", "20", "20", "1", "1", "100", "100", "2", "0", "0" });
            string plain = Path.Combine(Path.GetTempPath(), name + ".txt");
            File.WriteAllLines(plain, lines);
            Directory.CreateDirectory(AppContext.BaseDirectory + "Maps");
            Encrypter.EncryptFile(plain, AppContext.BaseDirectory + "Maps/" + name + ".mnwmap");
        }

        static int UnitCount(Main g) => g.Units.Count(u => u != null);

        [Fact]
        public void SavedGameLoadsBackItsUnitsAndResources()
        {
            WriteMap("SaveTest");
            int units = -1, shardium = -1;
            Main game = Play((g, f) =>
            {
                if (f == 1) MainMenu.LoadMap(g, "SaveTest", "SaveTest");
                if (f != 5) return f > 5 && g.InGame;
                units = UnitCount(g);
                shardium = g.Players[1].Shardium = 1234;
                g.GUI.IGMenu.SaveWnd.DisplayText = "One";                      // typed in the save window
                g.GUI.IGMenu.SaveWnd.SaveSel();                                // its OK button
                g.GUI.IGMenu.QuitToMainMenu();
                g.Players[1].Shardium = 0;
                g.Menu.LoadWnd.Display();                                      // main menu: Load Game
                g.Menu.LoadWnd.DisplayText = "One";                            // the save's row
                g.Menu.LoadWnd.Btn_Ok.Clicked = true;                          // Load
                return false;
            });
            Assert.Equal(2, units);
            Assert.Equal(units, UnitCount(game));
            Assert.Equal(shardium, game.Players[1].Shardium);
            Assert.DoesNotContain("SaveData", File.ReadAllText(game.Documents + "/MeridianSaves/Save/One.mnwsave"));
        }

        // Load from the in-game menu: the menu's load runs before the old units' update that frame.
        [Fact]
        public void SaveLoadsFromTheInGameMenu()
        {
            WriteMap("InGameLoad");
            Main game = Play((g, f) =>
            {
                if (f == 1) MainMenu.LoadMap(g, "InGameLoad", "InGameLoad");
                if (f == 5)
                {
                    g.Players[1].Shardium = 777;
                    g.GUI.IGMenu.SaveWnd.DisplayText = "Two";
                    g.GUI.IGMenu.SaveWnd.SaveSel();
                    g.Players[1].Shardium = 0;
                    g.GUI.IGMenu.ActivateInGameMenu();
                    g.GUI.IGMenu.LoadWnd.Display();
                    g.GUI.IGMenu.LoadWnd.DisplayText = "Two";
                    g.GUI.IGMenu.LoadWnd.Btn_Ok.Clicked = true;
                }
                return f > 5 && g.Players[1].Shardium == 777 && g.InGame;
            });
            Assert.Equal(2, UnitCount(game));
            Assert.Equal(777, game.Players[1].Shardium);
        }

        [Fact]
        public void QuitToTheMenuFromTheInGameMenuClearsTheUnits()
        {
            WriteMap("QuitTest");
            int units = -1;
            Main game = Play((g, f) =>
            {
                if (f == 1) MainMenu.LoadMap(g, "QuitTest", "QuitTest");
                if (f < 5) return false;
                units = UnitCount(g);
                g.GUI.IGMenu.ActivateInGameMenu();   // Esc
                g.GUI.IGMenu.QuitToMainMenu();       // Quit to menu, answered Yes
                return true;
            });
            Assert.Equal(2, units);
            Assert.Equal(0, UnitCount(game));
            Assert.False(game.InGame);
            Assert.True(game.Menu.Visible);
        }

        // The save list is newest first; a missing save loads nothing; a damaged one stops the load.
        [Fact]
        public void SaveListOrderAndMissingOrDamagedSaves()
        {
            List<string> names = null;
            Exception damaged = null;
            Main game = Play((g, f) =>
            {
                string dir = g.Documents + "/MeridianSaves/Save/";
                File.WriteAllText(dir + "Old.mnwsave", "x");
                File.WriteAllText(dir + "New.mnwsave", "x");
                File.SetLastWriteTime(dir + "Old.mnwsave", DateTime.Now.AddDays(-1));
                g.GUI.IGMenu.SaveWnd.GetSaveList();
                names = ((List<SaveProperties>)typeof(GUI_SaveWindow).GetField("SaveList",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(g.GUI.IGMenu.SaveWnd)).Select(p => p.SaveName).ToList();
                SavedGame.LoadFile(g, "Missing.mnwsave");
                try { SavedGame.LoadFile(g, "Old.mnwsave"); } catch (Exception e) { damaged = e; }
                return true;
            });
            Assert.Equal(new[] { "New", "Old" }, names);
            Assert.False(game.InGame);
            Assert.IsAssignableFrom<System.Security.Cryptography.CryptographicException>(damaged);
        }

        // A save chosen in the list, then renamed in the text field: Delete, answered Yes, deletes
        // the save named in the field.
        [Fact]
        public void DeleteRemovesTheSaveNamedInTheTextField()
        {
            WriteMap("DeleteTest");
            string dir = null;
            Play((g, f) =>
            {
                GUI_SaveWindow window = g.GUI.IGMenu.SaveWnd;
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                if (f == 1) MainMenu.LoadMap(g, "DeleteTest", "DeleteTest");
                if (f == 5)
                {
                    dir = g.Documents + "/MeridianSaves/Save/";
                    File.WriteAllText(dir + "Old.mnwsave", "x");
                    File.WriteAllText(dir + "New.mnwsave", "x");
                    g.GUI.IGMenu.ActivateInGameMenu();
                    window.Display();
                }
                if (f > 5 && window.AnimationFinished && !window.Btn_Delete.Clicked && window.DisplayText != "New")
                {
                    typeof(GUI_SaveWindow).GetField("SelSaveName", flags).SetValue(window, "Old");   // the row clicked
                    window.DisplayText = "New";
                    window.Btn_Delete.Clicked = true;
                }
                if ((bool)typeof(GUI_SaveWindow).GetField("DeleteQActive", flags).GetValue(window))
                    ((GUI_DecisionWindow)typeof(GUI_SaveWindow).GetField("DecisionWnd", flags).GetValue(window)).ReturnVal = "Yes";
                return dir != null && !(File.Exists(dir + "Old.mnwsave") && File.Exists(dir + "New.mnwsave"));
            });
            Assert.True(File.Exists(dir + "Old.mnwsave"));
            Assert.False(File.Exists(dir + "New.mnwsave"));
        }
    }
}

