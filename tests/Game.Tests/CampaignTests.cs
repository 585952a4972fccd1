using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Meridian___New_World;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.Map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class CampaignTests
    {
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, int press, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, int press, ulong delay);
        [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, ulong keysym);

        // A user at the mouse (XTest on the test's X server): each step waits until its condition
        // holds, then acts; the steps are 30 drawn frames apart (some of the game's delays count
        // drawn frames, and a slow machine updates several times a draw). A press is let go once the game has seen it
        // for 5 frames (a slow machine runs several frames between two reads of the display),
        // unless the step holds it (a drag). The game ends after the last step (or after 30000 frames).
        class User : DrawableGameComponent
        {
            readonly Main game;
            readonly Func<Main, User, bool>[] steps;
            readonly IntPtr display = XOpenDisplay(IntPtr.Zero);
            int frames, step, wait, release;
            uint key;

            public User(Main game, params Func<Main, User, bool>[] steps) : base(game) { this.game = game; this.steps = steps; }

            public bool Done => step == steps.Length;

            public bool Press(int x, int y, bool hold = false)
            {
                Move(x, y);
                XTestFakeButtonEvent(display, 1, 1, 0);
                release = hold ? 0 : 5;
                return true;
            }

            public bool Key(ulong keysym)
            {
                key = XKeysymToKeycode(display, keysym);
                XTestFakeKeyEvent(display, key, 1, 0);
                return true;
            }

            public bool Move(int x, int y, bool letGo = false)
            {
                XTestFakeMotionEvent(display, 0, game.Window.Position.X + x, game.Window.Position.Y + y, 0);
                if (letGo)
                    release = 1;
                return true;
            }

            public override void Draw(GameTime gameTime) => wait--;

            public override void Update(GameTime gameTime)
            {
                if (release > 0 && Mouse.GetState().LeftButton == ButtonState.Pressed && --release == 0)
                    XTestFakeButtonEvent(display, 1, 0, 0);
                if (key != 0 && Keyboard.GetState().GetPressedKeyCount() > 0)
                {
                    XTestFakeKeyEvent(display, key, 0, 0);
                    key = 0;
                }
                XFlush(display);
                if (++frames > 30000 || Done)
                    game.Exit();
                else if (wait <= 0 && steps[step](game, this))
                {
                    step++;
                    wait = 30;
                }
            }
        }

        public CampaignTests()
        {
            string home = Path.Combine(Path.GetTempPath(), "MeridianTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
        }

        static User Play(params Func<Main, User, bool>[] steps)
        {
            // Not disposed (see StartTests).
            Main game = new Main();
            User user = new User(game, steps);
            game.Components.Add(user);
            game.Run();
            return user;
        }

        // A new user: names the commander (OK), drags the first skill onto F1 (the first-run
        // tutorial), then Single Player, Campaign; after the intro the first mission talks, and
        // its last reply runs the script's function (a cut scene), then the given steps.
        static User PlayFirstMission(params Func<Main, User, bool>[] then)
        {
            Func<Main, User, bool>[] start = {
                (g, u) => g.Menu != null && g.Menu.MainMenu_ButtonSet[0].Visible && u.Move(640, 360),
                (g, u) => u.Press(640, 100),
                (g, u) => u.Press(638, 410),
                (g, u) => g.CommanderButton.AnimationFinished && u.Press(251, 135, true),
                (g, u) => u.Move(100, 300),
                (g, u) => u.Move(32, 543, true),
                (g, u) => !g.CommanderButton.Selected && u.Press(1097, 349),
                (g, u) => u.Press(1097, 349),
                (g, u) => g.InGame && g.GUI.Conv.IsConversationOn(),
                (g, u) => u.Press(400, 504),
                (g, u) => u.Press(400, 504),
                (g, u) => !g.GUI.Conv.IsConversationOn() && g.CutScene.Ended };
            return Play([.. start, .. then]);
        }

        // The enemy falls, and the victory screen's Next Level loads the second mission; there
        // Repair (F1) cast on a wounded veteran trooper heals it up to its own 150 hit points.
        [Fact]
        public void CampaignMissionIsWonAndTheNextOneLoads()
        {
            Main game = null;
            Unit trooper = null;
            int objectives = 0;
            User user = PlayFirstMission(
                (g, u) =>
                {
                    objectives = (game = g).GUI.Mission.ObjectivesCount();
                    foreach (Unit un in g.Units)
                        if (un != null && un.Player == 2)
                            un.HP_Current = 0;
                    return true;
                },
                (g, u) => g.GUI.IGMenu.VictoryScrn.Display && g.GUI.Mission.Objectives[1].Completed && u.Press(390, 661),
                (g, u) => g.CurrentMapStripped == "Campaign2" && g.Scripts.DoneFirstEvent,
                (g, u) =>
                {
                    trooper = g.Units.First(un => un != null && un.Player == 1 && un.UnitData.Unit_Name == "Trooper");
                    trooper.HP_Current = 120;
                    return u.Key(0xFFBE);
                },
                (g, u) =>
                {
                    Point at = SkirmishTests.OnScreen(g, trooper.RealPos);
                    return g.TerrainHnd.SelectedHeal && u.Press(at.X, at.Y);
                },
                (g, u) => !g.TerrainHnd.SelectedHeal);
            // The rules the scripts rest on: the map's own strings with the ID as the fallback, a
            // call by name that finds no function is dropped, and the sandbox has no os or io.
            Assert.Equal(new[] { "Destroy the last enemy trooper.", "Obj_9" }, new[] { "Obj_0", "Obj_9" }.Select(game.Scripts.GetStringFromMapLng));
            game.Scripts.CallLuaMethod("No_Such_Function");
            string script = game.Documents + "/Sandbox.MNWScript";
            File.WriteAllText(script, "Event_SetEventDone(1400, os == nil and io == nil and luanet == nil)");
            game.Scripts.LoadScript(script);
            Assert.True(game.Scripts.Event_Done(1400));
            Assert.True(user.Done);
            Assert.Equal(2, objectives);
            Assert.True(game.IsCampaign);
            Assert.Equal(1, game.CurrentPlayer);
            Assert.Equal("Destroy the last enemy trooper.", game.GUI.Mission.Objectives[0].Text);
            Assert.All(game.Units.Where(un => un != null && un.UnitData.Unit_Name == "Trooper"), un => Assert.Equal(150, un.HP_Max));
            Assert.True(game.dropship.DropShipOn && game.dropship.GetTransportActive(0));
            Assert.Equal(150, trooper.HP_Current);
        }

        // The menu's promo picture starts its mission; quit to the menu, the single-player buttons
        // it hid show again.
        [Fact]
        public void PromoPictureStartsItsMissionAndQuitShowsTheMenuAgain()
        {
            Main game = null;
            string map = null;
            User user = Play(
                (g, u) => (game = g).Menu != null && g.Menu.MainMenu_ButtonSet[0].Visible && u.Press(250, 655),
                (g, u) => g.InGame && (map = g.CurrentMapStripped) != null,
                (g, u) => { g.GUI.IGMenu.QuitToMainMenu(); return true; });
            Assert.True(user.Done);
            Assert.Equal("TracesS22", map);
            Assert.All(game.Menu.SinglePlayer_ButtonSet.Where(b => b.DisplayText != "none"), b => Assert.True(b.Visible && b.Alpha == 255));
        }

        // In the mission the commander levels up (as a produced unit's experience does), learns
        // Spying in the skill tree, drags it onto F2 and uses it from its slot; then the light
        // factory is selected, its Chimera key opens the equip window, and a laser cannon chosen
        // there queues the Chimera with it. The profile read back holds the skill and its key.
        [Fact]
        public void SkillIsLearntAndUsedAndTheEquipWindowArmsAUnit()
        {
            Main game = null;
            Unit factory = null;
            int energy = 0;
            User user = PlayFirstMission(
                (g, u) => { (game = g).CommanderButton.AddXP(110); return u.Press(35, 35); },
                (g, u) => g.CommanderButton.AnimationFinished && g.CommanderButton.Selected && u.Press(315, 225),
                (g, u) => u.Press(480, 380),
                (g, u) => g.CommanderButton.SkillLevels[6] == 1,
                (g, u) => u.Press(315, 225, true),
                (g, u) => u.Move(200, 400),
                (g, u) => u.Move(96, 543, true),
                (g, u) => u.Press(35, 35),
                (g, u) => !g.CommanderButton.Selected && u.Press(37, 252),
                (g, u) =>
                {
                    // Selected as a click on it selects it.
                    int i = Array.FindIndex(g.Units, un => un != null && un.UnitData.Unit_Name == "Light_Factory");
                    energy = g.CommanderButton.CurrentNrg;
                    if (!g.GUI.SeeAllProduced)
                        return false;
                    (factory = g.Units[i]).Selected = g.GUI.AUnitIsSelected = true;
                    g.GUI.SelectUnit(i);
                    return u.Key(0x63);
                },
                (g, u) => g.GUI.EquipWnd.Displaying && u.Press(1070, 246),
                (g, u) => factory.ProduceQueue.Count > 0);
            Assert.True(user.Done);
            Assert.InRange(energy, 85, 99);
            Assert.Equal(9, game.GUI.EquipWnd.CurrentlyDisplayed);
            Assert.Equal(1, factory.ProduceQueue[0].ProducingWeapons[0]);

            string saves = game.Documents + "/MeridianSaves/";
            Encrypter.DecryptFile(saves + "Commander.mnwtxt", saves + "Plain.mnwtxt");
            StringStorage profile = new StringStorage();
            profile.Initialize();
            profile.LoadLanguageNoStartupPath(saves + "Plain");
            Assert.Equal(new[] { "0", "6", "1", "2" }, new[] { "F1", "F2", "__JS", "D" }.Select(profile.GetString));
        }
    }
}
