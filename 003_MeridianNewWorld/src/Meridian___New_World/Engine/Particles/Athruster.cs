using System;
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
    /// <summary>
    /// One flame instance: a single-mesh model drawn with a shared effect, two team colours, and a
    /// tick that drives the shader animation. ThrusterDrawer owns the list these live in.
    /// </summary>
    public class Athruster
    {
        public Model model = null;
        public Texture3D Noise = null;
        public Texture2D Mask = null;
        public Color[] colors = new Color[2];
        public Vector4[] v4colors = new Vector4[2];
        public float heat = 1f;
        public EffectTechnique technique = null;
        public EffectParameter shader_matrices = null;
        public EffectParameter thrust_color = null;
        public EffectParameter effect_tick = null;
        public EffectParameter effect_noise = null;
        public EffectParameter effect_mask = null;
        /// <summary>
        /// Order matches the shader's world_matrices array: world, then world-view-projection, then
        /// the inverse transpose of world.
        /// </summary>
        public Matrix[] matrices_combined = new Matrix[3];
        public float allscale = 1f;
        public bool DoScaleDown;
        public bool IsVisible;
        public float tick = 0;
        public Matrix world_matrix;
        public Matrix inverse_scale_transpose;
        /// <summary>
        /// Use this method to load a model and assign a shader effect.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filename"></param>
        /// <param name="noisefilename"></param>
        /// <param name="effect"></param>
        public void load_and_assign_effects(ContentManager content, String filename, String noisefilename, Effect effect)
        {
            // On a null effect or content nothing is loaded and model stays null.
            if (effect == null) { return; }
            if (content == null) { return; }

            //load model through content
            model = (Model)content.Load<Model>(filename);
            Noise = (Texture3D)content.Load<Texture3D>(noisefilename);
            Mask = (Texture2D)content.Load<Texture2D>("Particles\\Thruster\\Flame_Mask");
            //since this model only has one mesh part, we can assign it directly.
            model.Meshes[0].MeshParts[0].Effect = effect;

            technique = effect.Techniques["thrust_technique"];
            shader_matrices = effect.Parameters["world_matrices"];
            thrust_color = effect.Parameters["thrust_color"];
            effect_tick = effect.Parameters["ticks"];
            effect_noise = effect.Parameters["noise_texture"];
            effect_mask = effect.Parameters["mask_texture"];

            world_matrix = Matrix.Identity;
        }

        /// <summary>
        /// Use this method on every tick of the in game clock to update the colors and position
        /// of the thruster and make it visible.
        /// </summary>
        public void update(Matrix World, Color color_at_start, Color color_at_end, float nTime)
        {
            // Resetting both colours here restarts any fade that prepare_effect has applied.
            colors[0] = color_at_start;
            colors[1] = color_at_end;

            // Milliseconds are scaled down: a 16 ms frame adds 0.0016, so 10 s of game time adds
            // 1.0.
            tick += nTime / 10000;

            world_matrix = World;
            // The inverse transpose keeps normals perpendicular to surfaces when the world matrix
            // scales unevenly.
            inverse_scale_transpose = Matrix.Transpose(Matrix.Invert(world_matrix));
            this.IsVisible = true;
        }
        /// <summary>
        /// Moves the flame and advances its animation without touching the colours or IsVisible, so
        /// a fading flame keeps fading.
        /// </summary>
        public void JustTick(Matrix World, float nTime)
        {
            tick += nTime / 10000;

            world_matrix = World;
            inverse_scale_transpose = Matrix.Transpose(Matrix.Invert(world_matrix));
        }

        /// <summary>
        /// Use this method to move to the appropriate technique on a particular
        /// iteration of the draw phase of the program. These techniques control render settings
        /// </summary>
        public void set_technique(Effect effect)
        {
            effect.CurrentTechnique = this.technique;
        }

        /// <summary>
        /// This method prepares the shader effect for the given presets.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="project"></param>
        /// <param name="effect"></param>
        public void prepare_effect(ref Matrix view, ref Matrix project, Effect effect)
        {
            //Pass in the world matrix for the model, which positions and orients it,
            //then the view matrix for the camera, then finally the projection matrix for correct
            //perspective
            this.matrices_combined[0] = this.world_matrix;
            this.matrices_combined[1] = this.world_matrix * view * project;
            this.matrices_combined[2] = inverse_scale_transpose;
            this.shader_matrices.SetValue(matrices_combined);

            //This is the color we pass in.
            this.v4colors[0] = this.colors[0].ToVector4();
            this.v4colors[1] = this.colors[1].ToVector4();
            //Also bleed heat into the shader. 
            v4colors[0].W = this.heat;
            this.thrust_color.SetValue(v4colors);

            //This pass in the ticks of the in-game game clock to the shader.
            this.effect_tick.SetValue(tick);

            this.effect_noise.SetValue(Noise);
            this.effect_mask.SetValue(Mask);

            // The fade runs after the colours were sent, so it shows from the next draw. Each draw
            // lowers every channel above 4 by 4. A channel at 255 reaches 3 after 63 draws. Once
            // all six channels are at or below 4, the flame hides until update runs again.
            if (DoScaleDown == true)
            {
                byte bit = 4;
                if (colors[0].R > bit) { colors[0].R -= bit; }
                if (colors[0].G > bit) { colors[0].G -= bit; }
                if (colors[0].B > bit) { colors[0].B -= bit; }
                if (colors[1].R > bit) { colors[1].R -= bit; }
                if (colors[1].G > bit) { colors[1].G -= bit; }
                if (colors[1].B > bit) { colors[1].B -= bit; }
                if (colors[0].R <= bit && colors[0].G <= bit && colors[0].B <= bit && colors[1].R <= bit && colors[1].G <= bit && colors[1].B <= bit)
                {
                    this.IsVisible = false;
                }
            }

            // Standing flames show only on frames where update set IsVisible after the previous
            // draw.
            if (DoScaleDown == false)
            {
                this.IsVisible = false;
            }
        }

    } // Code
}
