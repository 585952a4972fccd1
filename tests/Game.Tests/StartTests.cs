using Meridian___New_World;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        // Watches the running game and ends it once the main menu shows its buttons (or after
        // 600 frames, so a start that stalls fails instead of hanging).
        class MenuWatcher : GameComponent
        {
            readonly Main game;
            int frames;
            public bool MenuShown;

            public MenuWatcher(Main game) : base(game) { this.game = game; }

            public override void Update(GameTime gameTime)
            {
                MenuShown = game.Menu != null && game.Menu.Visible && game.CommanderButton.Visible
                    && game.Menu.MainMenu_ButtonSet[0].Visible;
                if (MenuShown || ++frames > 600)
                    game.Exit();
            }
        }

        [Fact]
        public void GameStartsThroughLogosAndLoadingToTheMainMenu()
        {
            // Not disposed: MonoGame deletes a disposed game's GL context in the next game's Run,
            // and that crashes the test process when another test starts a game after this one.
            Main game = new Main();
            {
                MenuWatcher watcher = new MenuWatcher(game);
                game.Components.Add(watcher);
                game.Run();

                Assert.True(watcher.MenuShown);
                Assert.Equal("Single Player", game.Menu.MainMenu_ButtonSet[0].DisplayText);
            }
        }
    }
}
