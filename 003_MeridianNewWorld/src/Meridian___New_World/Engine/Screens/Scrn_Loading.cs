/*
 * A loading screen drawn while the game loads content. Its textures come through a private
 * ContentManager, so DestroyLoadScrn can free them apart from Game.Content, while the font comes
 * from the shared Game.Content. Either Display method turns on drawing and starts a fade-in of the
 * picture from black. Update advances the fade, and Draw renders the picture, a bottom strip, a
 * progress bar filled from LoadingPercentage, the caption and a flare at the fill edge. HideScrn
 * stops both Update and Draw work.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.Screens
{
    public class Scrn_Loading : DrawableGameComponent
    {
        SpriteFont Font;

        /// <summary>
        /// Gates everything Update and Draw do for this screen.
        /// </summary>
        public bool DrawingMenu;
        bool Fading;
        byte FadeByte;

        string LoadingText;

        /// <summary>
        /// Set by the caller, 0 to 100. Each percent is 7.68 px, so 100 fills the 768 px bar.
        /// </summary>
        public int LoadingPercentage;
        
        

        Texture2D LoadPic;
        Texture2D LoadFilled;
        Texture2D LoadEmpty;
        Texture2D FadeBck;
        Texture2D Flare;

        float Rotation;

        ContentManager content;
        Main OurMain;
        public Scrn_Loading(Game game, string aLoadingText, Main aMain)
            : base(game)
        {
            OurMain = aMain;
            LoadingText = aLoadingText;
            // A separate ContentManager, so the textures loaded through it can be unloaded without
            // touching Game.Content.
            content = new ContentManager((IServiceProvider)aMain.Services);
            content.RootDirectory = "Content";
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Loaded from Game.Content, so DestroyLoadScrn does not unload the font.
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font_s");            
            LoadFilled = content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\LoadFilled");
            LoadEmpty = content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\LoadEmpty");
            FadeBck = content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\FadeBck");
            Flare = content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\Flare");
            LoadPic = content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\Menu\\Load0");
            DrawingMenu = false;
            base.LoadContent();
        }

        public void DisplayMenuLoadScreen()
        {
            DrawingMenu = true;
            FadeByte = 0x00;
            Fading = true;
        }

        public void DisplayMapLoadScreen()
        {
            // Behaves the same as DisplayMenuLoadScreen and shows the same picture loaded in
            // LoadContent.
            DrawingMenu = true;
            FadeByte = 0x00;
            Fading = true;
        }

        public void DestroyLoadScrn()
        {
            // Unloads every texture loaded in LoadContent. Draw uses them whenever DrawingMenu is
            // true.
            content.Unload();
            content.Dispose();
            content = null;
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        public void HideScrn()
        {
            DrawingMenu = false;
        }

        public override void Update(GameTime gameTime)
        {
            if (DrawingMenu)
            {
                float timePassed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (timePassed > (float)0.4) // Stop stutter caused by rapid textures changing (as they are loaded) from making rotation rapidly change.
                    timePassed = (float)0.4;
                // Advances 5 units per second and wraps to 0 once past 360.
                Rotation += timePassed * (float)(5);
                if (Rotation > 360)
                    Rotation = 0;
                if (Fading && FadeByte < 0xFF)
                {
                    // The sum is computed as a float and clamped to 0xFF, so the byte cannot wrap
                    // around. At 60 fps each step adds 2, which takes about 128 frames (about 2.1
                    // s) from black to full.
                    if (FadeByte + (byte)2 * timePassed * 60 < 0xFF)
                        FadeByte += (byte)((byte)2 * timePassed * 60);
                    if (FadeByte + (byte)2 * timePassed * 60 >= 0xFF)
                        FadeByte = 0xFF;
                    if (FadeByte == 0xFF)
                        Fading = false;
                }
            }
            base.Update(gameTime);            
        }

        public override void Draw(GameTime gameTime)
        {
            if (DrawingMenu)
            {
                
                int ViewportWidth = this.GraphicsDevice.Viewport.Width;
                int ViewportHeight = this.GraphicsDevice.Viewport.Height;

                // The picture height is a fixed share of the viewport width. 72000 / 1280 is
                // integer division and gives 56, so a 1280-wide viewport gets 56 × 1280 / 100 =
                // 716.8 px. On a 720 px-high viewport that gives TextureY = (int)(360 - 358.4) =
                // 1, which centres the picture vertically.
                int TextureHeightPerc = 72000;
                float TextureHeightPercT = TextureHeightPerc / 1280;
                TextureHeightPercT = TextureHeightPercT * (float)ViewportWidth;
                TextureHeightPercT = TextureHeightPercT / (float)100;

                int TextureY = (int)(ViewportHeight / 2 - TextureHeightPercT / (float)2);

                OurMain.spriteBatch.Begin();
                // The grey tint equal to FadeByte fades the picture in from black.
                OurMain.spriteBatch.Draw(LoadPic, new Rectangle(0, TextureY, ViewportWidth, (int)TextureHeightPercT),
                    new Color(FadeByte, FadeByte, FadeByte));                
                Vector2 TextMeasured = Font.MeasureString(LoadingText + "...");

                // A strip along the bottom, 64 px taller than the caption, behind the bar and
                // text.
                OurMain.spriteBatch.Draw(FadeBck, new Rectangle(0, ViewportHeight - (int)TextMeasured.Y - 64, ViewportWidth, (int)TextMeasured.Y + 64), Color.White);
                OurMain.spriteBatch.Draw(LoadEmpty, new Rectangle(ViewportWidth / 2 - 384, ViewportHeight - (int)TextMeasured.Y - 16, 768, 40), Color.White);
                float FilledSize = LoadingPercentage;
                FilledSize *= (float)7.68;
                int FilledSizeInt = (int)FilledSize;
                // The source width matches the destination width, so the filled texture is cropped
                // rather than stretched. At 50% both are 384 px.
                OurMain.spriteBatch.Draw(LoadFilled, new Rectangle(ViewportWidth / 2 - 384, ViewportHeight - (int)TextMeasured.Y - 16, FilledSizeInt, 40), new Rectangle(0, 0, FilledSizeInt, 40), Color.White); 
                OurMain.spriteBatch.DrawString(Font, LoadingText + "...", new Vector2(ViewportWidth / 2 - TextMeasured.X / 2, ViewportHeight - TextMeasured.Y - 8), Color.White);

                
                OurMain.spriteBatch.End();

                // The flare is drawn only while loading is partly done. It is 160 px wide and
                // shifted 80 px left to centre it on the fill edge.
                if (LoadingPercentage > (float)0 && LoadingPercentage < (float)100)
                {
                    OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                    OurMain.spriteBatch.Draw(Flare, new Rectangle(ViewportWidth / 2 - 384 + FilledSizeInt - 80 - 5, ViewportHeight - (int)(TextMeasured.Y / 2) - 8 - 96 - 2, 160, 192), Color.White);
                    OurMain.spriteBatch.End();
                }

            }
            base.Draw(gameTime);
        }



    }
}
