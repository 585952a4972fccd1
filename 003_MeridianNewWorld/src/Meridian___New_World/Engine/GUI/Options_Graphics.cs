/*
 * Runs the graphics options panel. LoadContent reads the saved config into aMain.Options, builds
 * ten GUI_DropDown controls preset from those strings and from the adapter's display modes, and
 * hides them until DisplayScrn is called. While the open animation plays,
 * RenderGraphOptionsToTarget draws the labelled panel and the drop-downs into GraphRender for Anim
 * to show. Once AnimationFinished is true, Render draws that target centred, and the drop-downs
 * appear at screen positions that Update and ModifyPos derive from the viewport. Update keeps at
 * most one drop-down list open at a time, and SaveOptions turns each selected index back into an
 * option string and writes the config file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Microsoft.Win32;
using System.IO;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Drawn only through explicit calls to Render and RenderGraphOptionsToTarget. Enabled stays
    /// false from the end of LoadContent until DisplayScrn, so the Game does not call Update before
    /// then.
    /// </summary>
    public class Options_Graphics : DrawableGameComponent
    {
        /// <summary>
        /// Loaded in LoadContent alongside the window texture and the font.
        /// </summary>
        Texture2D Btn_Idle, Btn_PointAt;
        SpriteFont Font;
        public Texture2D OptionsWnd;

        /// <summary>
        /// The ten option drop-downs sit in two columns, at x offsets 32 and 309. They fill five
        /// rows, at y offsets 60 to 300 in steps of 60, and each one is also registered in
        /// Game.Components.
        /// </summary>
        GUI_DropDown Resolution_DropDown, WindowMode_DropDown, PPDetail, EffectDetail, LightDetail;
        GUI_DropDown SamplingMode, ShadowDetail, ReflectionRes, VSync, AntiAlias;
        /// <summary>
        /// Parallel lists built from the adapter's display modes. Entry i of Resolutions is the
        /// label and entry i of VecResolutions is the size, so one drop-down index selects both.
        /// </summary>
        List<string> Resolutions;
        List<Vector2> VecResolutions;

        /// <summary>
        /// Open and close transition. While it runs, Render hands drawing to it instead of drawing
        /// the panel.
        /// </summary>
        Engine.GUI.Transitions.Anim_GraphOptions Anim;

        /// <summary>
        /// Index into Resolutions of the mode that matched the viewport at load time. After
        /// SaveOptions(true) it holds the last saved selection instead.
        /// </summary>
        int CurrentRes;
        /// <summary>
        /// Set by DisplayScrn and cleared by DisableScrn. Update only lays out and arbitrates the
        /// drop-downs while it is true.
        /// </summary>
        bool IsActivated;
        /// <summary>
        /// Read by Update and both render methods, but this class never sets it. While it is false,
        /// the animation path draws the panel and Update leaves the drop-downs alone.
        /// </summary>
        public bool AnimationFinished;

        /// <summary>
        /// Frame countdown that Update uses to keep the drop-downs disabled for 40 updates after an
        /// open list closes.
        /// </summary>
        int Delay;
        ButtonState LeftBtn;

        /// <summary>
        /// Shared state from the caller: the Options and Strings stores, Audio, the sprite batch,
        /// the mouse position, and the volume and camera settings that SaveOptions writes out.
        /// </summary>
        Main aMain;

        /// <summary>
        /// 806x512 target holding the panel background and labels. It must be non-null whenever
        /// either render method runs.
        /// </summary>
        public RenderTarget2D GraphRender;

        public Options_Graphics(Game game, Main OurMain)
            : base(game)
        {
            // Only stores the reference; content and controls are created later in LoadContent.
            aMain = OurMain;
        }

        /// <summary>
        /// Must run after LoadContent, because every drop-down and Anim are created there. The
        /// drop-downs become visible at once, but Update does not position them until
        /// AnimationFinished becomes true.
        /// </summary>
        public void DisplayScrn()
        {
            this.Enabled = true;
            IsActivated = true;

            Anim.PlayOpenAnim();

            this.Resolution_DropDown.Visible = true;
            this.WindowMode_DropDown.Visible = true;

            this.PPDetail.Visible = true;
            this.EffectDetail.Visible = true;
            this.LightDetail.Visible = true;
            this.ShadowDetail.Visible = true;
            this.SamplingMode.Visible = true;

            this.VSync.Visible = true;
            this.ReflectionRes.Visible = true;
            this.AntiAlias.Visible = true;
        }

        /// <summary>
        /// Leaves Enabled true, so the component keeps getting Update calls. With IsActivated
        /// false, though, Update skips all drop-down handling, and Render keeps drawing until
        /// something else clears Enabled.
        /// </summary>
        public void DisableScrn()
        {
            IsActivated = false;
            Anim.PlayClosedAnim();

            this.Resolution_DropDown.Visible = false;
            this.WindowMode_DropDown.Visible = false;

            this.PPDetail.Visible = false;
            this.EffectDetail.Visible = false;
            this.LightDetail.Visible = false;
            this.ShadowDetail.Visible = false;
            this.SamplingMode.Visible = false;

            this.VSync.Visible = false;
            this.ReflectionRes.Visible = false;
            this.AntiAlias.Visible = false;
        }

        /// <summary>
        /// A second call does nothing, because GraphRender is already null after the first.
        /// CreateRT must run again before either render method is used.
        /// </summary>
        public void DisposeOfRT()
        {
            if (GraphRender != null)
            {
                GraphRender.Dispose();
                GraphRender = null;
            }
        }

        /// <summary>
        /// The size matches the 806x512 rectangle that Render draws this target into.
        /// </summary>
        public void CreateRT()
        {
            GraphRender = new RenderTarget2D(this.GraphicsDevice, 806, 512);
        }

        /// <summary>
        /// With ApplyGraph true, copies each graphics drop-down's selected index into its Options
        /// key first. With false, the graphics keys keep whatever Options already holds. Audio,
        /// mouse and camera keys are written on every call, then the store is saved. When an index
        /// matches none of a setting's cases, nothing is written and that key keeps its previous
        /// value.
        /// </summary>
        public void SaveOptions(bool ApplyGraph)
        {
            if (ApplyGraph)
            {
                // ListSelID also indexes VecResolutions, because both lists were filled in step.
                // For example, index 2 picks the width and height of the third kept display mode.
                this.CurrentRes = this.Resolution_DropDown.ListSelID;

                // The float components go through Convert.ToString, so a 1920x1080 mode writes
                // "1920" and "1080".
                aMain.Options.SetString("Resolution_X", Convert.ToString(this.VecResolutions[this.CurrentRes].X));
                aMain.Options.SetString("Resolution_Y", Convert.ToString(this.VecResolutions[this.CurrentRes].Y));

                // WindowMode index 0 is fullscreen and index 1 is windowed, matching list R in
                // LoadContent.
                if (this.WindowMode_DropDown.ListSelID == 0)
                {
                    aMain.Options.SetString("Fullscreen", "Enabled");
                }
                if (this.WindowMode_DropDown.ListSelID == 1)
                {
                    aMain.Options.SetString("Fullscreen", "Disabled");
                }

                // Indices 0, 1 and 2 map to Low, Medium and High in the order of list _3D. The
                // stored word is "Medium" although the list shows the "Med" string.
                if (this.EffectDetail.ListSelID == 0)
                {
                    aMain.Options.SetString("Effect_Detail", "Low");
                }
                if (this.EffectDetail.ListSelID == 1)
                {
                    aMain.Options.SetString("Effect_Detail", "Medium");
                }
                if (this.EffectDetail.ListSelID == 2)
                {
                    aMain.Options.SetString("Effect_Detail", "High");
                }

                // PostProcessing, AntiAlias and VSync all use list S, where index 0 is Enabled and
                // index 1 is Disabled.
                if (this.PPDetail.ListSelID == 0)
                {
                    aMain.Options.SetString("PostProcessing", "Enabled");
                }
                if (this.PPDetail.ListSelID == 1)
                {
                    aMain.Options.SetString("PostProcessing", "Disabled");
                }

                if (this.LightDetail.ListSelID == 0)
                {
                    aMain.Options.SetString("Lighting_Detail", "Low");
                }
                if (this.LightDetail.ListSelID == 1)
                {
                    aMain.Options.SetString("Lighting_Detail", "Medium");
                }
                if (this.LightDetail.ListSelID == 2)
                {
                    aMain.Options.SetString("Lighting_Detail", "High");
                }

                // Indices 0 to 2 name a filter directly, and every index from 3 up is anisotropic,
                // with its level stored by the block below. Sampling_Precision is only written for
                // indices 3 to 7, so choosing Point, Bilinear or Trilinear leaves the old
                // precision in Options.
                if (this.SamplingMode.ListSelID == 0)
                {
                    aMain.Options.SetString("Texture_Sampling", "Point");
                }
                if (this.SamplingMode.ListSelID == 1)
                {
                    aMain.Options.SetString("Texture_Sampling", "Bilinear");
                }
                if (this.SamplingMode.ListSelID == 2)
                {
                    aMain.Options.SetString("Texture_Sampling", "Trilinear");
                }
                if (this.SamplingMode.ListSelID >= 3)
                {
                    aMain.Options.SetString("Texture_Sampling", "Anisotropic");
                }

                // The level doubles with each step: index 3 gives 1, 4 gives 2, 5 gives 4, 6 gives
                // 8 and 7 gives 16. This matches the FilterMode list built in LoadContent.
                if (this.SamplingMode.ListSelID == 3)
                {
                    aMain.Options.SetString("Sampling_Precision", "1");
                }
                if (this.SamplingMode.ListSelID == 4)
                {
                    aMain.Options.SetString("Sampling_Precision", "2");
                }
                if (this.SamplingMode.ListSelID == 5)
                {
                    aMain.Options.SetString("Sampling_Precision", "4");
                }
                if (this.SamplingMode.ListSelID == 6)
                {
                    aMain.Options.SetString("Sampling_Precision", "8");
                }
                if (this.SamplingMode.ListSelID == 7)
                {
                    aMain.Options.SetString("Sampling_Precision", "16");
                }

                if (this.AntiAlias.ListSelID == 0)
                {
                    aMain.Options.SetString("Anti_Aliasing", "Enabled");
                }
                if (this.AntiAlias.ListSelID == 1)
                {
                    aMain.Options.SetString("Anti_Aliasing", "Disabled");
                }

                // Shadow has four entries starting at Off, so its indices are shifted by one
                // against the other detail settings. Index 2 means Medium here but High for
                // lighting.
                if (this.ShadowDetail.ListSelID == 0)
                {
                    aMain.Options.SetString("Shadow_Resolution", "Off");
                }
                if (this.ShadowDetail.ListSelID == 1)
                {
                    aMain.Options.SetString("Shadow_Resolution", "Low");
                }
                if (this.ShadowDetail.ListSelID == 2)
                {
                    aMain.Options.SetString("Shadow_Resolution", "Medium");
                }
                if (this.ShadowDetail.ListSelID == 3)
                {
                    aMain.Options.SetString("Shadow_Resolution", "High");
                }

                // Reflection uses the three-entry _3D order, so index 0 is Low.
                if (this.ReflectionRes.ListSelID == 0)
                {
                    aMain.Options.SetString("Reflection_Resolution", "Low");
                }
                if (this.ReflectionRes.ListSelID == 1)
                {
                    aMain.Options.SetString("Reflection_Resolution", "Medium");
                }
                if (this.ReflectionRes.ListSelID == 2)
                {
                    aMain.Options.SetString("Reflection_Resolution", "High");
                }

                if (this.VSync.ListSelID == 0)
                {
                    aMain.Options.SetString("VSync", "Enabled");
                }
                if (this.VSync.ListSelID == 1)
                {
                    aMain.Options.SetString("VSync", "Disabled");
                }
            }

            // The volumes use a copy of the installed UI culture's number format with its decimal
            // separator forced to '.'. A volume of 0.5 is therefore written as "0.5" even where
            // the culture uses a comma. Clone gives a writable copy and leaves the shared culture
            // object unchanged.
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InstalledUICulture;
            System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = ".";

            aMain.Options.SetString("MusicVolume", aMain.MusicVolume.ToString(nfi));
            aMain.Options.SetString("SoundVolume", aMain.SoundVolume.ToString(nfi));

            // Applies the sound volume to the audio system now, not only to the file.
            this.aMain.Audio.SetVolume(aMain.SoundVolume);

            // Each audio flag gets two opposite checks, so exactly one of Enabled or Disabled is
            // written per flag.
            if (aMain.Audio.UnitResponseOn == true)
            {
                aMain.Options.SetString("UnitResponse", "Enabled");
            }

            if (aMain.Audio.UnitResponseOn == false)
            {
                aMain.Options.SetString("UnitResponse", "Disabled");
            }

            if (aMain.Audio.AmbientOn == true)
            {
                aMain.Options.SetString("Ambience", "Enabled");
            }

            if (aMain.Audio.AmbientOn == false)
            {
                aMain.Options.SetString("Ambience", "Disabled");
            }

            if (aMain.Audio.InterfaceOn == true)
            {
                aMain.Options.SetString("InterfaceSnd", "Enabled");
            }

            if (aMain.Audio.InterfaceOn == false)
            {
                aMain.Options.SetString("InterfaceSnd", "Disabled");
            }

            aMain.Options.SetString("MouseSens", this.aMain.MouseSensivity.ToString());

            if (this.aMain.CamSlide == false)
            {
                aMain.Options.SetString("CamSlide", "Disabled");
            }

            if (this.aMain.CamSlide == true)
            {
                aMain.Options.SetString("CamSlide", "Enabled");
            }

            // The config lives in a MeridianSaves folder under the user's Personal folder. That
            // folder is created here on first save, so SaveFile has a directory to write into.
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!(Directory.Exists(filePath + "/MeridianSaves")))
            {
                Directory.CreateDirectory(filePath + "/MeridianSaves");
            }

            aMain.Options.SaveFile(filePath + "/MeridianSaves/" + "Config.mnwtxt");
        }

        /// <summary>
        /// Places the drop-downs relative to the viewport centre. For a 1280x720 viewport, x = 344
        /// and y = 174, so Resolution_DropDown goes to (376, 234) and AntiAlias to (653, 474). The
        /// null check lets LoadContent call this before any drop-down exists; the other nine are
        /// created together with the first.
        /// </summary>
        public void ModifyPos()
        {
            // These offsets line up with Render, which draws the panel at (Width/2 - 403, Height/2
            // - 201) with labels at an inner origin of (107, 15). Since 403 - 107 = 296 and 201 -
            // 15 = 186, the drop-downs sit under their labels.
            int x = GraphicsDevice.Viewport.Width / 2 - 296;
            int y = GraphicsDevice.Viewport.Height / 2 - 186;

            if (this.Resolution_DropDown != null)
            {
                this.Resolution_DropDown.Pos = new Vector2(x + 32, y + 60);
                this.WindowMode_DropDown.Pos = new Vector2(x + 309, y + 60);

                this.PPDetail.Pos = new Vector2(x + 32, y + 120);
                this.EffectDetail.Pos = new Vector2(x + 309, y + 120);
                this.LightDetail.Pos = new Vector2(x + 32, y + 180);
                this.ShadowDetail.Pos = new Vector2(x + 309, y + 180);
                this.SamplingMode.Pos = new Vector2(x + 32, y + 240);

                this.VSync.Pos = new Vector2(x + 309, y + 240);
                this.ReflectionRes.Pos = new Vector2(x + 32, y + 300);
                this.AntiAlias.Pos = new Vector2(x + 309, y + 300);
            }
        }

        /// <summary>
        /// Order matters here. ModifyPos runs while the drop-downs are still null and so does
        /// nothing. The render target and textures come next, and the config must be loaded into
        /// aMain.Options before any drop-down reads its preset from it.
        /// </summary>
        protected override void LoadContent()
        {
            ModifyPos();

            CreateRT();

            OptionsWnd = Game.Content.Load<Texture2D>("Textures\\GUI\\Skirmish\\Window");
            Btn_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button");
            Btn_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button_Lit");
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font_s");

            //Load config file var.
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // Replaces aMain.Options with a fresh store, so any values held before are dropped in
            // favour of what the file provides.
            aMain.Options = new StringStorage();
            aMain.Options.Initialize();

            // Reads the config from the same MeridianSaves folder that SaveOptions writes to.
            aMain.Options.LoadLanguageNoStartupPath(filePath + "/MeridianSaves/" + "Config");

            // These are starting positions only. Update, ModifyPos and RenderGraphOptionsToTarget
            // overwrite Pos before the drop-downs are drawn.
            int x = GraphicsDevice.Viewport.Width / 2 - 296; //Init Drop Down menus
            int y = GraphicsDevice.Viewport.Height; //Init Drop Down menus

            // Every drop-down goes through the same steps: construct it at a position, set YModif
            // to its row offset, call Initialize, and register it in Game.Components. Then
            // DisplayText and ListSelID are preset from Options, and SetListContent supplies the
            // entries.
            Resolution_DropDown = new GUI_DropDown(Game, aMain, new Vector2(x + 32, y + 60));
            Resolution_DropDown.YModif = 60;
            Resolution_DropDown.Initialize();
            Game.Components.Add(Resolution_DropDown);
            // Shows the current viewport size; the matching list index is found in the
            // display-mode loop further down.
            Resolution_DropDown.DisplayText = GraphicsDevice.Viewport.Width.ToString() + "x" + GraphicsDevice.Viewport.Height.ToString();

            WindowMode_DropDown = new GUI_DropDown(Game, aMain, new Vector2(x + 309, y + 60));
            WindowMode_DropDown.YModif = 60;
            WindowMode_DropDown.Initialize();
            Game.Components.Add(WindowMode_DropDown);

            // Presets are exact matches against the strings SaveOptions writes. If the stored
            // value matches none of them, this code sets neither DisplayText nor ListSelID.
            if (aMain.Options.GetString("Fullscreen") == "Enabled")
            {
                WindowMode_DropDown.DisplayText = aMain.Strings.GetString("GO_FS");
                WindowMode_DropDown.ListSelID = 0;
            }
            if (aMain.Options.GetString("Fullscreen") == "Disabled")
            {
                WindowMode_DropDown.DisplayText = aMain.Strings.GetString("GO_WND");
                WindowMode_DropDown.ListSelID = 1;
            }

            List<string> R = new List<string>();
            R.Add(aMain.Strings.GetString("GO_FS"));
            R.Add(aMain.Strings.GetString("GO_WND"));
            WindowMode_DropDown.SetListContent(R);

            // S and _3D are each handed to several drop-downs as the same list object. Their order
            // must stay in step with every SaveOptions mapping that reads those drop-downs.
            List<string> S = new List<string>();
            S.Add(aMain.Strings.GetString("Enabled"));
            S.Add(aMain.Strings.GetString("Disabled"));

            // Four entries with Off first, matching the Shadow_Resolution mapping in SaveOptions.
            List<string> ShadCurr = new List<string>();
            ShadCurr.Add(aMain.Strings.GetString("Off"));
            ShadCurr.Add(aMain.Strings.GetString("Low"));
            ShadCurr.Add(aMain.Strings.GetString("Med"));
            ShadCurr.Add(aMain.Strings.GetString("High"));

            PPDetail = new GUI_DropDown(Game, aMain, new Vector2(x + 32, y + 120));
            PPDetail.YModif = 120;
            PPDetail.Initialize();
            Game.Components.Add(PPDetail);

            if (aMain.Options.GetString("PostProcessing") == "Enabled")
            {
                PPDetail.DisplayText = aMain.Strings.GetString("Enabled");
                PPDetail.ListSelID = 0;
            }
            if (aMain.Options.GetString("PostProcessing") == "Disabled")
            {
                PPDetail.DisplayText = aMain.Strings.GetString("Disabled");
                PPDetail.ListSelID = 1;
            }
            PPDetail.SetListContent(S);

            EffectDetail = new GUI_DropDown(Game, aMain, new Vector2(x + 309, y + 120));
            EffectDetail.YModif = 120;
            EffectDetail.Initialize();
            Game.Components.Add(EffectDetail);

            if (aMain.Options.GetString("Effect_Detail") == "Low")
            {
                EffectDetail.DisplayText = aMain.Strings.GetString("Low");
                EffectDetail.ListSelID = 0;
            }
            if (aMain.Options.GetString("Effect_Detail") == "Medium")
            {
                EffectDetail.DisplayText = aMain.Strings.GetString("Med");
                EffectDetail.ListSelID = 1;
            }
            if (aMain.Options.GetString("Effect_Detail") == "High")
            {
                EffectDetail.DisplayText = aMain.Strings.GetString("High");
                EffectDetail.ListSelID = 2;
            }

            List<string> _3D = new List<string>();
            _3D.Add(aMain.Strings.GetString("Low"));
            _3D.Add(aMain.Strings.GetString("Med"));
            _3D.Add(aMain.Strings.GetString("High"));
            EffectDetail.SetListContent(_3D);

            LightDetail = new GUI_DropDown(Game, aMain, new Vector2(x + 32, y + 180));
            LightDetail.YModif = 180;
            LightDetail.Initialize();
            Game.Components.Add(LightDetail);

            if (aMain.Options.GetString("Lighting_Detail") == "Low")
            {
                LightDetail.DisplayText = aMain.Strings.GetString("Low");
                LightDetail.ListSelID = 0;
            }
            if (aMain.Options.GetString("Lighting_Detail") == "Medium")
            {
                LightDetail.DisplayText = aMain.Strings.GetString("Med");
                LightDetail.ListSelID = 1;
            }
            if (aMain.Options.GetString("Lighting_Detail") == "High")
            {
                LightDetail.DisplayText = aMain.Strings.GetString("High");
                LightDetail.ListSelID = 2;
            }
            LightDetail.SetListContent(_3D);

            ShadowDetail = new GUI_DropDown(Game, aMain, new Vector2(x + 309, y + 180));
            ShadowDetail.YModif = 180;
            ShadowDetail.Initialize();
            Game.Components.Add(ShadowDetail);

            if (aMain.Options.GetString("Shadow_Resolution") == "Off")
            {
                ShadowDetail.DisplayText = aMain.Strings.GetString("Off");
                ShadowDetail.ListSelID = 0;
            }

            if (aMain.Options.GetString("Shadow_Resolution") == "Low")
            {
                ShadowDetail.DisplayText = aMain.Strings.GetString("Low");
                ShadowDetail.ListSelID = 1;
            }
            if (aMain.Options.GetString("Shadow_Resolution") == "Medium")
            {
                ShadowDetail.DisplayText = aMain.Strings.GetString("Med");
                ShadowDetail.ListSelID = 2;
            }
            if (aMain.Options.GetString("Shadow_Resolution") == "High")
            {
                ShadowDetail.DisplayText = aMain.Strings.GetString("High");
                ShadowDetail.ListSelID = 3;
            }

            ShadowDetail.SetListContent(ShadCurr);

            SamplingMode = new GUI_DropDown(Game, aMain, new Vector2(x + 32, y + 240));
            SamplingMode.YModif = 240;
            SamplingMode.Initialize();
            Game.Components.Add(SamplingMode);

            // Sampling labels are plain literals rather than entries from aMain.Strings.
            if (aMain.Options.GetString("Texture_Sampling") == "Point")
            {
                SamplingMode.DisplayText = "Point";
                SamplingMode.ListSelID = 0;
            }
            if (aMain.Options.GetString("Texture_Sampling") == "Bilinear")
            {
                SamplingMode.DisplayText = "Bilinear";
                SamplingMode.ListSelID = 1;
            }
            if (aMain.Options.GetString("Texture_Sampling") == "Trilinear")
            {
                SamplingMode.DisplayText = "Trilinear";
                SamplingMode.ListSelID = 2;
            }
            // Anisotropic needs both keys, because Sampling_Precision picks the index from 3 to 7;
            // for example "8" gives index 6. If the precision matches none of the five values, no
            // preset is made.
            if (aMain.Options.GetString("Texture_Sampling") == "Anisotropic")
            {
                if (aMain.Options.GetString("Sampling_Precision") == "1")
                {
                    SamplingMode.DisplayText = "1x Anisotropic";
                    SamplingMode.ListSelID = 3;
                }
                if (aMain.Options.GetString("Sampling_Precision") == "2")
                {
                    SamplingMode.DisplayText = "2x Anisotropic";
                    SamplingMode.ListSelID = 4;
                }
                if (aMain.Options.GetString("Sampling_Precision") == "4")
                {
                    SamplingMode.DisplayText = "4x Anisotropic";
                    SamplingMode.ListSelID = 5;
                }
                if (aMain.Options.GetString("Sampling_Precision") == "8")
                {
                    SamplingMode.DisplayText = "8x Anisotropic";
                    SamplingMode.ListSelID = 6;
                }
                if (aMain.Options.GetString("Sampling_Precision") == "16")
                {
                    SamplingMode.DisplayText = "16xAnisotropic";
                    SamplingMode.ListSelID = 7;
                }
            }

            // The entry order defines the indices SaveOptions decodes: 0 to 2 are the plain
            // filters and 3 to 7 the anisotropic levels.
            List<string> FilterMode = new List<string>();
            FilterMode.Add("Point");
            FilterMode.Add("Bilinear");
            FilterMode.Add("Trilinear");
            FilterMode.Add("1x Anisotropic");
            FilterMode.Add("2x Anisotropic");
            FilterMode.Add("4x Anisotropic");
            FilterMode.Add("8x Anisotropic");
            FilterMode.Add("16x Anisotropic");
            SamplingMode.SetListContent(FilterMode);

            VSync = new GUI_DropDown(Game, aMain, new Vector2(x + 309, y + 240));
            VSync.YModif = 240;
            VSync.Initialize();
            Game.Components.Add(VSync);

            if (aMain.Options.GetString("VSync") == "Enabled")
            {
                VSync.DisplayText = aMain.Strings.GetString("Enabled");
                VSync.ListSelID = 0;
            }
            if (aMain.Options.GetString("VSync") == "Disabled")
            {
                VSync.DisplayText = aMain.Strings.GetString("Disabled");
                VSync.ListSelID = 1;
            }

            VSync.SetListContent(S);

            ReflectionRes = new GUI_DropDown(Game, aMain, new Vector2(x + 32, y + 300));
            ReflectionRes.YModif = 300;
            ReflectionRes.Initialize();
            Game.Components.Add(ReflectionRes);
            if (aMain.Options.GetString("Reflection_Resolution") == "Low")
            {
                ReflectionRes.DisplayText = aMain.Strings.GetString("Low");
                ReflectionRes.ListSelID = 0;
            }
            if (aMain.Options.GetString("Reflection_Resolution") == "Medium")
            {
                ReflectionRes.DisplayText = aMain.Strings.GetString("Med");
                ReflectionRes.ListSelID = 1;
            }
            if (aMain.Options.GetString("Reflection_Resolution") == "High")
            {
                ReflectionRes.DisplayText = aMain.Strings.GetString("High");
                ReflectionRes.ListSelID = 2;
            }

            ReflectionRes.SetListContent(_3D);

            AntiAlias = new GUI_DropDown(Game, aMain, new Vector2(x + 309, y + 300));
            AntiAlias.YModif = 300;
            AntiAlias.Initialize();
            Game.Components.Add(AntiAlias);

            if (aMain.Options.GetString("Anti_Aliasing") == "Enabled")
            {
                AntiAlias.DisplayText = aMain.Strings.GetString("Enabled");
                AntiAlias.ListSelID = 0;
            }
            if (aMain.Options.GetString("Anti_Aliasing") == "Disabled")
            {
                AntiAlias.DisplayText = aMain.Strings.GetString("Disabled");
                AntiAlias.ListSelID = 1;
            }
            AntiAlias.SetListContent(S);

            // Rebuilt on each LoadContent from the default adapter's supported modes.
            Resolutions = new List<string>();
            VecResolutions = new List<Vector2>();

            // The order of SupportedDisplayModes decides the list order, and so the meaning of
            // each index that SaveOptions reads.
            foreach (DisplayMode DM in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                string CurrRes = Convert.ToString(DM.Width) + "x" + Convert.ToString(DM.Height);

                // A mode is kept only if its label is not yet in the list, it is at least 1024
                // wide or 768 high, and both sides are under 4096. The label check also skips
                // sizes the adapter lists more than once. For example, 800x600 is dropped,
                // 1024x600 and 1280x720 are kept, and 4096x2160 is dropped.
                if (!Resolutions.Contains(CurrRes) && (DM.Width > 1023 || DM.Height > 767) && DM.Width < 4096 && DM.Height < 4096)
                {
                    Resolutions.Add(CurrRes);
                    Vector2 RenderRes = new Vector2(DM.Width, DM.Height);
                    VecResolutions.Add(RenderRes);

                    // Records the index of the kept mode equal to the viewport size. If none
                    // matches, CurrentRes keeps its earlier value, which is 0 on the first load.
                    if (DM.Width == GraphicsDevice.Viewport.Width)
                    {
                        if (DM.Height == GraphicsDevice.Viewport.Height)
                        {
                            // Count - 1 is the index of the entry just added, so it lines up with
                            // VecResolutions as well.
                            CurrentRes = Resolutions.Count - 1;
                        }
                    }
                }
            }

            // ListSelID is set before SetListContent, as for the other drop-downs.
            Resolution_DropDown.ListSelID = CurrentRes;
            Resolution_DropDown.SetListContent(Resolutions);

            // Disabled so the Game skips Update until DisplayScrn; drawing goes only through the
            // explicit render methods.
            this.Enabled = false;

            // Registered as a component after the drop-downs. DisplayScrn and DisableScrn drive it
            // through PlayOpenAnim and PlayClosedAnim, so both need LoadContent to have run.
            Anim = new Transitions.Anim_GraphOptions(Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            // Hidden until DisplayScrn makes them visible.
            this.Resolution_DropDown.Visible = false;
            this.WindowMode_DropDown.Visible = false;

            this.PPDetail.Visible = false;
            this.EffectDetail.Visible = false;
            this.LightDetail.Visible = false;
            this.ShadowDetail.Visible = false;
            this.SamplingMode.Visible = false;

            this.VSync.Visible = false;
            this.ReflectionRes.Visible = false;
            this.AntiAlias.Visible = false;

            base.LoadContent();
        }

        /// <summary>
        /// Re-enables all ten drop-downs. Update calls it only once the Delay countdown has run
        /// out.
        /// </summary>
        void EnableAll()
        {
            this.Resolution_DropDown.Enabled = true;
            this.WindowMode_DropDown.Enabled = true;

            this.PPDetail.Enabled = true;
            this.EffectDetail.Enabled = true;
            this.LightDetail.Enabled = true;
            this.ShadowDetail.Enabled = true;
            this.SamplingMode.Enabled = true;

            this.VSync.Enabled = true;
            this.ReflectionRes.Enabled = true;
            this.AntiAlias.Enabled = true;
        }

        /// <summary>
        /// Disables and closes every drop-down and restarts the 40-update countdown. Update calls
        /// this on every frame a list is open and then re-enables only the open one, so Delay stays
        /// at 40 until that list closes.
        /// </summary>
        void DisableAll()
        {
            Delay = 40;

            this.Resolution_DropDown.Enabled = false;
            this.Resolution_DropDown.DisplayDrop = false;
            this.WindowMode_DropDown.Enabled = false;
            this.WindowMode_DropDown.DisplayDrop = false;

            this.PPDetail.Enabled = false;
            this.PPDetail.DisplayDrop = false;
            this.EffectDetail.Enabled = false;
            this.EffectDetail.DisplayDrop = false;
            this.LightDetail.Enabled = false;
            this.LightDetail.DisplayDrop = false;
            this.ShadowDetail.Enabled = false;
            this.ShadowDetail.DisplayDrop = false;
            this.SamplingMode.Enabled = false;
            this.SamplingMode.DisplayDrop = false;

            this.VSync.Enabled = false;
            this.VSync.DisplayDrop = false;
            this.ReflectionRes.Enabled = false;
            this.ReflectionRes.DisplayDrop = false;
            this.AntiAlias.Enabled = false;
            this.AntiAlias.DisplayDrop = false;
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Drop-down layout and arbitration only happen once the screen is active and the open
            // animation has finished. Before that, RenderGraphOptionsToTarget sets their
            // positions.
            if (IsActivated == true && AnimationFinished == true)
            {
                // Same layout as ModifyPos, recomputed every frame so the controls follow changes
                // in viewport size.
                int x = GraphicsDevice.Viewport.Width / 2 - 296; //Init Drop Down menus
                int y = GraphicsDevice.Viewport.Height / 2 - 186; //Init Drop Down menus

                this.Resolution_DropDown.Pos = new Vector2(x + 32, y + 60);
                this.WindowMode_DropDown.Pos = new Vector2(x + 309, y + 60);

                this.PPDetail.Pos = new Vector2(x + 32, y + 120);
                this.EffectDetail.Pos = new Vector2(x + 309, y + 120);
                this.LightDetail.Pos = new Vector2(x + 32, y + 180);
                this.ShadowDetail.Pos = new Vector2(x + 309, y + 180);
                this.SamplingMode.Pos = new Vector2(x + 32, y + 240);

                this.VSync.Pos = new Vector2(x + 309, y + 240);
                this.ReflectionRes.Pos = new Vector2(x + 32, y + 300);
                this.AntiAlias.Pos = new Vector2(x + 309, y + 300);

                // The countdown runs only while every list is closed. After a list closes, Delay
                // falls from 40 to 0 over 40 updates, and on that 40th update the drop-downs are
                // re-enabled.
                if (this.Resolution_DropDown.DisplayDrop == false && this.WindowMode_DropDown.DisplayDrop == false &&
                    this.PPDetail.DisplayDrop == false && this.EffectDetail.DisplayDrop == false && this.LightDetail.DisplayDrop == false &&
                    this.ShadowDetail.DisplayDrop == false && this.SamplingMode.DisplayDrop == false && this.VSync.DisplayDrop == false &&
                    this.ReflectionRes.DisplayDrop == false && this.AntiAlias.DisplayDrop == false)
                {
                    this.Delay--;
                }

                if (Delay <= 0)
                {
                    // Checking these two is enough, because DisableAll leaves at most one
                    // drop-down enabled. Whenever any list was open, at least one of
                    // Resolution_DropDown and WindowMode_DropDown is therefore disabled.
                    if (this.Resolution_DropDown.Enabled == false || this.WindowMode_DropDown.Enabled == false)
                    {
                        this.EnableAll();
                    }
                }

                // Checked in a fixed order from Resolution_DropDown to AntiAlias, and each match
                // closes and disables all the others. If two drop-downs report an open list in the
                // same frame, the later one in this order stays open.
                if (this.Resolution_DropDown.DisplayDrop == true)
                {
                    this.DisableAll();
                    // Re-enables and reopens only this drop-down after DisableAll closed
                    // everything.
                    this.Resolution_DropDown.Enabled = true;
                    this.Resolution_DropDown.DisplayDrop = true;
                }
                if (this.WindowMode_DropDown.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.WindowMode_DropDown.Enabled = true;
                    this.WindowMode_DropDown.DisplayDrop = true;
                }

                if (this.PPDetail.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.PPDetail.Enabled = true;
                    this.PPDetail.DisplayDrop = true;
                }
                if (this.EffectDetail.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.EffectDetail.Enabled = true;
                    this.EffectDetail.DisplayDrop = true;
                }
                if (this.LightDetail.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.LightDetail.Enabled = true;
                    this.LightDetail.DisplayDrop = true;
                }
                if (this.ShadowDetail.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.ShadowDetail.Enabled = true;
                    this.ShadowDetail.DisplayDrop = true;
                }
                if (this.SamplingMode.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.SamplingMode.Enabled = true;
                    this.SamplingMode.DisplayDrop = true;
                }

                if (this.VSync.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.VSync.Enabled = true;
                    this.VSync.DisplayDrop = true;
                }
                if (this.ReflectionRes.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.ReflectionRes.Enabled = true;
                    this.ReflectionRes.DisplayDrop = true;
                }
                if (this.AntiAlias.DisplayDrop == true)
                {
                    this.DisableAll();
                    this.AntiAlias.Enabled = true;
                    this.AntiAlias.DisplayDrop = true;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the window texture into GraphRender, then each label twice: a black copy offset by
        /// one pixel as a shadow, with white text over it. While the animation runs, the drop-downs
        /// are also drawn into the target at target-relative positions. The device is switched back
        /// to the back buffer at the end.
        /// </summary>
        public void RenderGraphOptionsToTarget(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(GraphRender);
            // The transparent clear lets the area outside the window texture show whatever is
            // beneath when the target is drawn.
            GraphicsDevice.Clear(Color.Transparent);

            // Inner origin of the panel inside the target. Labels sit 28 pixels above their
            // drop-downs; for example, the resolution label is at y = yD + 32 and its drop-down at
            // yD + 60.
            int xD = 107;
            int yD = 15;

            // BackToFront with AlphaBlend, the same batch settings Render uses to draw the target.
            aMain.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            // The window fills 806x403 of the 806x512 target; the rest stays transparent from the
            // clear above.
            aMain.spriteBatch.Draw(OptionsWnd, new Rectangle(0, 0, 806, 403), Color.White);

            //Resolution
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_Res") + ":", new Vector2(xD + 32 + 1, yD + 32 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_Res") + ":", new Vector2(xD + 32, yD + 32), Color.White);

            //Post-Processing
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_PPD") + ":", new Vector2(xD + 32 + 1, yD + 92 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_PPD") + ":", new Vector2(xD + 32, yD + 92), Color.White);

            //Effect_Detail
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_ED") + ":", new Vector2(xD + 309 + 1, yD + 92 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_ED") + ":", new Vector2(xD + 309, yD + 92), Color.White);

            //Lighting_Detail
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_LD") + ":", new Vector2(xD + 32 + 1, yD + 152 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_LD") + ":", new Vector2(xD + 32, yD + 152), Color.White);

            //Shadow_Resolution
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_SD") + ":", new Vector2(xD + 309 + 1, yD + 152 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_SD") + ":", new Vector2(xD + 309, yD + 152), Color.White);

            //Sampling_Method
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_SM") + ":", new Vector2(xD + 32 + 1, yD + 212 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_SM") + ":", new Vector2(xD + 32, yD + 212), Color.White);

            //VSync
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_VS") + ":", new Vector2(xD + 309 + 1, yD + 212 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_VS") + ":", new Vector2(xD + 309, yD + 212), Color.White);

            //Reflection_Resolution
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_RD") + ":", new Vector2(xD + 32 + 1, yD + 272 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_RD") + ":", new Vector2(xD + 32, yD + 272), Color.White);

            //Anti-Aliasing
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_AA") + ":", new Vector2(xD + 309 + 1, yD + 272 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("GO_AA") + ":", new Vector2(xD + 309, yD + 272), Color.White);

            aMain.spriteBatch.End();

            // Once the animation has finished, Render draws the drop-downs directly on screen, so
            // only the labels and background go into the target.
            if (!AnimationFinished)
            {
                //Draw the drop-downs relative to the render target, then restore their screen positions.
                this.Resolution_DropDown.Pos = new Vector2(xD + 32, yD + 60);
                this.WindowMode_DropDown.Pos = new Vector2(xD + 309, yD + 60);

                this.PPDetail.Pos = new Vector2(xD + 32, yD + 120);
                this.EffectDetail.Pos = new Vector2(xD + 309, yD + 120);
                this.LightDetail.Pos = new Vector2(xD + 32, yD + 180);
                this.ShadowDetail.Pos = new Vector2(xD + 309, yD + 180);
                this.SamplingMode.Pos = new Vector2(xD + 32, yD + 240);

                this.VSync.Pos = new Vector2(xD + 309, yD + 240);
                this.ReflectionRes.Pos = new Vector2(xD + 32, yD + 300);
                this.AntiAlias.Pos = new Vector2(xD + 309, yD + 300);

                // Drawn from the bottom row up to the top row, so where controls overlap, the
                // upper rows end up on top.
                this.AntiAlias.Draw(gameTime);
                this.ReflectionRes.Draw(gameTime);
                this.SamplingMode.Draw(gameTime);
                this.VSync.Draw(gameTime);
                this.LightDetail.Draw(gameTime);
                this.ShadowDetail.Draw(gameTime);
                this.PPDetail.Draw(gameTime);
                this.EffectDetail.Draw(gameTime);
                this.Resolution_DropDown.Draw(gameTime);
                this.WindowMode_DropDown.Draw(gameTime);
                // Restores the viewport-relative positions after drawing into the target.
                this.ModifyPos();
            }

            // Switches back to the back buffer; without this, later draws in the frame would land
            // in GraphRender.
            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// During the animation, only Anim.Render is called and the method returns early.
        /// Afterwards, GraphRender is drawn centred with the drop-downs over it at the positions
        /// Update gave them.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            // aMain.InGame being true suppresses this screen even while it is enabled.
            if (Enabled && !aMain.InGame)
            {
                int MouseY = aMain.MY;
                int MouseX = aMain.MX;

                int x = GraphicsDevice.Viewport.Width;
                int y = GraphicsDevice.Viewport.Height;

                if (AnimationFinished)
                {
                    aMain.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
                    // For a 1280x720 viewport the target lands at (237, 159). Adding the inner
                    // origin (107, 15) gives (344, 174), the same x and y that Update uses for the
                    // drop-downs.
                    aMain.spriteBatch.Draw(GraphRender, new Rectangle(x / 2 - 403, y / 2 - 201, 806, 512), Color.White);
                    aMain.spriteBatch.End();

                    // Same bottom-to-top order as in RenderGraphOptionsToTarget.
                    this.AntiAlias.Draw(gameTime);
                    this.ReflectionRes.Draw(gameTime);
                    this.SamplingMode.Draw(gameTime);
                    this.VSync.Draw(gameTime);
                    this.LightDetail.Draw(gameTime);
                    this.ShadowDetail.Draw(gameTime);
                    this.PPDetail.Draw(gameTime);
                    this.EffectDetail.Draw(gameTime);
                    this.Resolution_DropDown.Draw(gameTime);
                    this.WindowMode_DropDown.Draw(gameTime);
                }

                if (!AnimationFinished)
                {
                    Anim.Render();
                    return;
                }

                // Records the left button state; this line is reached only after the
                // finished-animation branch has drawn.
                LeftBtn = Mouse.GetState().LeftButton;
            }
        }
    }
}
