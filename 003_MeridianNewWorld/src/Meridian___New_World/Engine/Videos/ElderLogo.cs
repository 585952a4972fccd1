/*
 * Plays the logo cutscene through the shared aMain.CutScene. StartAnim either marks the logo Ended
 * at once when SKIP_LOGO is set, or starts the "Company_Logos" animation and sets Played. While
 * Played is set and Ended is not, Update steps the cutscene and copies its Ended flag, and Draw
 * draws it.
 */
namespace Meridian___New_World.Engine.Videos
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using System.Runtime.CompilerServices;

    public class ElderLogo : DrawableGameComponent
    {
        private Main aMain;
        public bool Ended;
        private ContentManager cnt;
        private Texture2D Black;
        public bool Played;
        private bool Started;
        private Effect VideoFX;

        public ElderLogo(Game game, Main OurMain)
            : base(game)
        {
            this.aMain = OurMain;
            this.cnt = new ContentManager(this.aMain.Services);
            this.cnt.RootDirectory = "Content";
        }

        /// <summary>
        /// Draws only between StartAnim and the cutscene's end, so before the start or after the
        /// end nothing is drawn.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (this.Played && !this.Ended)
            {
                this.aMain.CutScene.Draw(gameTime);
                base.Draw(gameTime);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            this.VideoFX = base.Game.Content.Load<Effect>("Materials\\Video");
            this.Black = base.Game.Content.Load<Texture2D>("Textures\\BlackSquare");
            base.LoadContent();
        }

        /// <summary>
        /// Must be called to begin; if it is never called, Played stays false, and Update and Draw
        /// do nothing.
        /// </summary>
        public void StartAnim()
        {
            // With SKIP_LOGO, Ended is set without Played, so anything waiting on Ended proceeds
            // at once and the cutscene never starts.
            if (aMain.SKIP_LOGO == true)
            {
                Ended = true;
                return;
            }
            aMain.CutScene.StartAnim("Company_Logos", false);
            this.Played = true;
        }

        public override void Update(GameTime gameTime)
        {
            // Ended is copied from the cutscene each frame, and once set, this component stops
            // stepping and drawing it.
            if (this.Played && !this.Ended)
            {
                if (this.aMain.CutScene != null)
                {
                    this.aMain.CutScene.Update(gameTime);
                }
                if (this.aMain.CutScene.Ended)
                {
                    this.Ended = true;
                }
            }
            base.Update(gameTime);
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }
    }
}
