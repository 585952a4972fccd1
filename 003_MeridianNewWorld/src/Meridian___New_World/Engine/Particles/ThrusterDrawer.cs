/*
 * Keeps a list of flame effects for aircraft engines and draws them with one shared shader.
 * Callers get an integer ID from AddNewThruster and pass a world matrix each frame through
 * UpdateThruster or JustTick. They must call Render themselves, because the component's own Draw
 * is not overridden. Entry 0 is a placeholder added at load and after each clear, and Render takes
 * the shader technique from it. IDs are list indexes that stay valid until ClearThrusters, because
 * removal only empties a slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework.Media;

namespace Meridian___New_World.Engine.Particles
{
    public class ThrusterDrawer : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Variables

        /// <summary>
        /// Supplies the game camera whose view and projection matrices Render uses for culling and
        /// drawing.
        /// </summary>
        Main aMain;
        /// <summary>
        /// An entry's index in this list is the thruster's ID; a null entry is a removed thruster.
        /// </summary>
        List<Athruster> Thrusters;
        /// <summary>
        /// One effect shared by every thruster; each thruster keeps only parameter handles into it.
        /// </summary>
        Effect effect;

        #endregion

        #region Procedures

        public ThrusterDrawer(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            //load the effect to control the particle visuals/motions
            effect = this.Game.Content.Load<Effect>("Particles\\Thruster\\Effect_Flames");

            #region Creates list of particle models and hooks them to their images.

            #region List Things
            Thrusters = new List<Athruster>();
            #endregion

            // The effect must already be loaded here, because load_and_assign_effects returns
            // without loading a model when given a null effect.
            AddNewThruster(0, false);

            #endregion //end creation phase
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            //clean up the effect on exit
            effect.Dispose();
            effect = null;
            base.UnloadContent();
        }

        #region Adding/Removing & Update/Draw

        /// <summary>
        /// Type selects one of four model paths and Standing selects its "_Stand" variant. Only
        /// non-standing flames get DoScaleDown, so once updates stop they fade out over several
        /// draws. Standing flames are hidden after every draw and appear only in frames where
        /// UpdateThruster ran. As a worked fade, a color channel of 128 drops by 4 per draw and
        /// reaches 4 after 31 draws.
        /// </summary>
        public int AddNewThruster(int Type, bool Standing)
        {
            Athruster NewThruster = new Athruster();

            if (Type == 0 && Standing == false)
            {
                NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\Fighter_Thruster", "Textures\\Noise", effect);
                NewThruster.DoScaleDown = true;
            }
            if (Type == 0)
            {
                if (Standing == true)
                {
                    NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\Fighter_Thruster_Stand", "Textures\\Noise", effect);
                }
            }

            if (Type == 1 && Standing == false)
            {
                NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\Bomber_Thruster", "Textures\\Noise", effect);
                NewThruster.DoScaleDown = true;
            }
            if (Type == 1)
            {
                if (Standing == true)
                {
                    NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\Bomber_Thruster_Stand", "Textures\\Noise", effect);
                }
            }

            if (Type == 2 && Standing == false)
            {
                NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\HeavyFighter_Thruster", "Textures\\Noise", effect);
                NewThruster.DoScaleDown = true;
            }
            if (Type == 2)
            {
                if (Standing == true)
                {
                    NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\HeavyFighter_Thruster_Stand", "Textures\\Noise", effect);
                }
            }

            if (Type == 3 && Standing == false)
            {
                NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\Transport_Thruster", "Textures\\Noise", effect);
                NewThruster.DoScaleDown = true;
            }
            if (Type == 3)
            {
                if (Standing == true)
                {
                    NewThruster.load_and_assign_effects(this.Game.Content, "Models\\Army\\Airborne\\Transport_Thruster_Stand", "Textures\\Noise", effect);
                }
            }
            Thrusters.Add(NewThruster);

            // Entries are only appended or set to null, so IndexOf returns Count - 1, the new
            // entry's index.
            int ID = Thrusters.IndexOf(NewThruster);
            return ID;
        }

        public void UpdateThruster(int ID, int Player, Matrix World, GameTime gameTime)
        {
            if (ID < Thrusters.Count)
            {
                if (Thrusters[ID] != null)
                {
                    // Frame time in milliseconds is capped at 400 so a long stall cannot jump the
                    // flame animation. Athruster divides it by 10000, so a 16 ms frame adds 0.0016
                    // to the shader tick and the cap limits one step to 0.04.
                    float mod = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (mod > 400f) { mod = 400f; }
                    // Start and end colors per player: light cyan to dark turquoise for player 1
                    // or any other number, and green, red and yellow-to-orange pairs for players
                    // 2, 3 and 4.
                    Color p1 = new Color(128, 255, 255, 255);
                    Color p1a = Color.DarkTurquoise;
                    if (Player == 2) { p1 = new Color(128, 255, 128, 255); p1a = Color.DarkGreen; }
                    if (Player == 3) { p1 = new Color(255, 128, 128, 255); p1a = Color.DarkRed; }
                    if (Player == 4) { p1 = new Color(255, 255, 128, 255); p1a = Color.DarkOrange; }
                    Thrusters[ID].update(World, p1, p1a, mod);
                }
            }
        }

        /// <summary>
        /// Moves the flame and advances its animation without refreshing colors or setting
        /// IsVisible, so a fading flame keeps fading and a hidden one stays hidden.
        /// </summary>
        public void JustTick(int ID, Matrix World, GameTime gameTime)
        {
            float mod = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (mod > 400f) { mod = 400f; }
            if (ID < Thrusters.Count)
            {
                if (Thrusters[ID] != null)
                {
                    Thrusters[ID].JustTick(World, mod);
                }
            }
        }

        /// <summary>
        /// Binds only the first mesh part's buffers, the same part draw_mesh draws.
        /// </summary>
        public static void setup_index_and_vertices(ModelMesh mesh, GraphicsDevice device)
        {
            device.SetVertexBuffer(mesh.MeshParts[0].VertexBuffer);
            device.Indices = mesh.MeshParts[0].IndexBuffer;
        }

        /// <summary>
        /// Draws the triangle list of the first mesh part, so setup_index_and_vertices must run
        /// first for the same mesh.
        /// </summary>
        public static void draw_mesh(ModelMesh mesh, GraphicsDevice device)
        {
            device.DrawIndexedPrimitives(
                    PrimitiveType.TriangleList,
                    mesh.MeshParts[0].StartIndex,
                    0,
                    mesh.MeshParts[0].NumVertices,
                    mesh.MeshParts[0].StartIndex,
                    mesh.MeshParts[0].PrimitiveCount);
        }

        public void RemoveThruster(int ID)
        {
            // ID 0 is never removed, which keeps the placeholder Render relies on. The slot is
            // emptied rather than removed, so every other entry keeps its index.
            if (ID > 0 && ID < Thrusters.Count)
            {
                if (Thrusters[ID] != null)
                {
                    Thrusters[ID] = null;
                }
            }
        }

        /// <summary>
        /// Drops every thruster, so all earlier IDs become invalid. The placeholder is re-added at
        /// index 0, and the next new thruster gets ID 1.
        /// </summary>
        public void ClearThrusters()
        {
            Thrusters.Clear();
            AddNewThruster(0, false);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public void Render(GameTime gameTime)
        {
            // Additive blending lets overlapping flames brighten each other. Depth reads without
            // depth writes keep flames from hiding one another, and no culling shows both sides of
            // the flame mesh.
            GraphicsDevice.BlendState = BlendState.Additive;
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            // All thrusters share the effect, so the technique set here applies to every draw
            // below.
            Thrusters[0].set_technique(effect); //Picks and applies the graphics technique.

            foreach (Athruster athis in Thrusters)
            {
                if (athis != null && athis.IsVisible == true)
                {
                    BoundingFrustum bFrust = new BoundingFrustum(aMain.GameCam.ViewMatrix * aMain.GameCam.ProjectionMatrix);
                    // A 64-unit sphere around the thruster's position serves as its bounds; only
                    // thrusters lying fully outside the view (Disjoint) are skipped.
                    BoundingSphere localSphere = new BoundingSphere(athis.world_matrix.Translation, 64f);
                    ContainmentType isVisible = ContainmentType.Contains;

                    isVisible = bFrust.Contains(localSphere);

                    if (isVisible != ContainmentType.Disjoint)
                    {

                        setup_index_and_vertices(athis.model.Meshes[0], GraphicsDevice);
                        // Parameters must be set before Passes[0].Apply sends them to the device.
                        // prepare_effect also runs the fade and may clear IsVisible, so the
                        // thruster still draws this frame but not the next unless it is updated
                        // again.
                        athis.prepare_effect(ref aMain.GameCam.ViewMatrix, ref aMain.GameCam.ProjectionMatrix, effect);

                        effect.CurrentTechnique.Passes[0].Apply();

                        draw_mesh(athis.model.Meshes[0], GraphicsDevice);
                    }
                }
            }
        }
        #endregion

        #endregion

    } // Code
}
