using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Meridian___New_World;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public partial class SkirmishTests
    {
        // The screens read the mouse from the display, so clicks are made there, as a user's
        // (XTest on the test's X server).
        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, int press, ulong delay);

        // 100 frames after the main menu shows, makes its clicks (window coordinates; a step that
        // gives no point yet is asked again), one every 60 frames, each held for 5 frames, and ends
        // the game once the job is done in game (or after 4000 frames).
        class Clicker : GameComponent
        {
            readonly Main game;
            readonly (Func<Main, Point?> At, uint Button)[] steps;
            readonly Func<Main, bool> done;
            readonly IntPtr display = XOpenDisplay(IntPtr.Zero);
            int frames, step, shown;
            bool pressed, started;
            public bool Done;

            public Clicker(Main game, Func<Main, bool> done, params (Func<Main, Point?>, uint)[] steps) : base(game)
            {
                this.game = game;
                this.done = done;
                this.steps = steps;
            }

            public override void Update(GameTime gameTime)
            {
                if (++frames > 4000 || (Done = (started |= game.InGame) && done(game)))
                    game.Exit();
                // The pointer enters the window first: a press counts only once it has the mouse.
                if (shown == 0 && game.Menu != null && game.Menu.MainMenu_ButtonSet[0].Visible)
                {
                    shown = frames;
                    XTestFakeMotionEvent(display, 0, game.Window.Position.X + 640, game.Window.Position.Y + 360, 0);
                }
                if (shown == 0 || frames - shown < 100 || step == steps.Length)
                    return;
                int t = (frames - shown) % 60;
                Point? at = t == 0 ? steps[step].At(game) : null;
                if (at != null)
                {
                    Point p = game.Window.Position + at.Value;
                    XTestFakeMotionEvent(display, 0, p.X, p.Y, 0);
                    XTestFakeButtonEvent(display, steps[step].Button, 1, 0);
                    pressed = true;
                }
                if (t == 5 && pressed)
                {
                    XTestFakeButtonEvent(display, steps[step].Button, 0, 0);
                    pressed = false;
                    step++;
                }
                XFlush(display);
            }
        }

        // A click on nothing (the first press in a new window is not seen), Single Player, Skirmish, the first listed map, "Choose a map", "Start" (the skirmish
        // screen's places at the default 1280x720), then the given steps.
        static bool PlaySkirmish(Func<Main, bool> done, params (Func<Main, Point?>, uint)[] then)
        {
            (Func<Main, Point?>, uint)[] menu = { (g => new Point(640, 100), 1), (g => Centre(g.Menu.MainMenu_ButtonSet[0]), 1), (g => Centre(g.Menu.SinglePlayer_ButtonSet[1]), 1),
                (g => new Point(300, 206), 1), (g => new Point(920, 509), 1), (g => new Point(920, 509), 1) };
            // Not disposed, as in StartTests.
            Main game = new Main();
            // One update a frame even on a loaded machine, so that no click falls between two polls.
            game.IsFixedTimeStep = false;
            Clicker clicker = new Clicker(game, done, [.. menu, .. then]);
            game.Components.Add(clicker);
            game.Run();
            return clicker.Done;
        }

        internal static Point OnScreen(Main g, Vector3 world)
        {
            Vector3 s = g.GraphicsDevice.Viewport.Project(world, g.GameCam.ProjectionMatrix, g.GameCam.ViewMatrix, Matrix.Identity);
           
            return new Point((int)s.X, (int)s.Y);
        }

        static Point Centre(GUI_Element e) => (e.Pos + e.Size / 2).ToPoint();

        [Fact]
        public void SkirmishStartsFromTheSkirmishScreen()
        {
            Main game = null;
            Assert.True(PlaySkirmish(g => (game = g).InGame && g.IsSkirmish));
            Assert.Equal(ControlType.ct_Player, game.Players[game.CurrentPlayer].Control);
            Assert.Contains(game.Units, u => u != null && u.Player != game.CurrentPlayer && u.UnitData.Unit_Identifier == 0
                && game.Players[u.Player].Control == ControlType.ct_Computer);
        }

        static Unit Own(Main g, TypeCollections.Unit_ID id) => Array.Find(g.Units, u => u != null && u.Player == g.CurrentPlayer && u.UnitData.Unit_Identifier == id);

        static Color Fog(Main g, Point tile)
        {
            Color[] fog = new Color[128 * 128];
            g.FogOfWar.GetData(fog);
            return fog[tile.Y * 128 + tile.X];
        }

        // A click selects the player's trooper; a right click orders it to the far side of the
        // mine (tiles 18..22 around it are blocked), which it walks around. The fog clears around
        // it as it goes: a tile 8.5 tiles past the goal, out of the mine's sight, is seen at the end.
        [Fact]
        public void AnOrderToMoveReachesItsTile()
        {
            Point goal = Point.Zero, far = Point.Zero;
            Color before = Color.White;
            Assert.True(PlaySkirmish(g => Own(g, TypeCollections.Unit_ID.Trooper) is Unit t && t.PosX == goal.X && t.PosZ == goal.Y && !t.Moving && Fog(g, far) == Color.White,
                (g => g.InGame ? OnScreen(g, Own(g, TypeCollections.Unit_ID.Trooper).RealPos) : null, 1), (g =>
                {
                    Unit m = Own(g, TypeCollections.Unit_ID.Shardium_Mine), u = Own(g, TypeCollections.Unit_ID.Trooper);
                    goal = new Point(2 * m.PosX - u.PosX, 2 * m.PosZ - u.PosZ);
                    far = new Point(goal.X + (goal.X - m.PosX) * 3 / 2, goal.Y + (goal.Y - m.PosZ) * 3 / 2);
                    before = Fog(g, far);
                    return OnScreen(g, new Vector3(goal.X * 64, 2048, goal.Y * 64));
                }, 3)));
            Assert.Equal(Color.Gray, before);
        }

        // An enemy store (armour 1) put beside the trooper, right-clicked, is shot at 4 - 1 = 3 a
        // hit (the trooper's hand gun) until it is destroyed.
        [Fact]
        public void AnOrderToAttackDestroysTheEnemy()
        {
            Unit s = null;
            var seen = new System.Collections.Generic.List<int>();
            bool ok = PlaySkirmish(g =>
            {
                if (s != null && s.HP_Current != seen[^1])
                    seen.Add(s.HP_Current);
                return s != null && Array.IndexOf(g.Units, s) < 0;
            }, (g =>
            {
                if (!g.InGame)
                    return null;
                Unit t = Own(g, TypeCollections.Unit_ID.Trooper), e = Array.Find(g.Units, u => u != null && u.Player != g.CurrentPlayer && u.UnitData.Behavior != UnitBehavior.Neutral);
                g.Scripts.Player_CreateUnitAtTile("Storage", e.Player, t.PosX + 3, t.PosZ);
                s = Array.Find(g.Units, u => u != null && u.PosX == t.PosX + 3 && u.PosZ == t.PosZ);
                s.HP_Current = 6;
                seen.Add(6);
                return OnScreen(g, t.RealPos);
            }, 1), (g => OnScreen(g, s.RealPos), 3));
            Assert.True(ok);
            Assert.Equal(new[] { 6, 3, 0 }, seen);
        }

        // The end screen's picture, its render target, where its panel art lies: blank until drawn.
        static bool Drawn(object screen, string target)
        {
            var rt = (RenderTarget2D)screen.GetType().GetField(target, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            Color[] c = new Color[1];
            rt.GetData(0, new Rectangle(512, 512, 1, 1), c, 0, 1);
            return c[0].A > 0;
        }

        // Destroying every enemy shows the victory screen, losing every unit the defeat screen
        // (the player's six start units counted as lost), each drawn into its picture; its
        // "Quit to menu" goes back to the menu.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EndScreenShowsWhenOneSideIsLeftAndQuitsToTheMenu(bool won)
        {
            int lost = -1;
            float time = 0;
            bool drawn = false;
            Assert.True(PlaySkirmish(g =>
            {
                if (g.InGame && (won ? g.GUI.IGMenu.VictoryScrn.Display : g.GUI.IGMenu.DefeatScrn.Display))
                    drawn |= won ? Drawn(g.GUI.IGMenu.VictoryScrn, "VictoryRT") : Drawn(g.GUI.IGMenu.DefeatScrn, "DefeatRT");
                return lost >= 0 && !g.InGame && g.Menu.SinglePlayer_ButtonSet[1].Visible;
            }, (g =>
            {
                if (!g.InGame)
                    return null;
                foreach (Unit u in g.Units)
                    if (u != null && (u.Player == g.CurrentPlayer) != won && u.UnitData.Behavior != UnitBehavior.Neutral)
                        u.HP_Current = 0;
                if (!(won ? g.GUI.IGMenu.VictoryScrn.Display && g.PlayerHasWon : g.GUI.IGMenu.DefeatScrn.Display && g.PlayerDefeated))
                    return null;
                lost = g.GUI.IGMenu.UnitsLost;
                time = g.GUI.IGMenu.MissionTime;
                return new Point(1050, 661);
            }, 1)));
            Assert.Equal(won ? 0 : 6, lost);
            Assert.True(time > 0);
            Assert.True(drawn);
        }
    }
}
