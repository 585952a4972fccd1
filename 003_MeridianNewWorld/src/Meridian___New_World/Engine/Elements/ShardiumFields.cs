/*
 * Keeps a list of shardium field positions on the ground plane and draws each one as a flat
 * textured quad on the terrain. A new position is added only if no field lies within 32 units of
 * it, and an entry equal to Vector2.Zero is skipped by both the lookup and drawing. FieldPos is
 * created in Initialize, so adds and lookups need that to have run first, and Draw reads terrain
 * height and the camera from the shared Main each frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;


namespace Meridian___New_World.Engine.Elements
{
    public class ShardiumFields : DrawableGameComponent
    {
        Model SelModel;
        Texture2D aTexture;
        private Main Main;
        /// <summary>
        /// Each entry holds world X in X and world Z in Y; height is not stored and is read from
        /// the terrain when drawing.
        /// </summary>
        public List<Vector2> FieldPos;

        
        public ShardiumFields(Game game, Main aMain)
            : base(game)
        {
            Main = aMain;
        }

        public override void Initialize()
        {
            FieldPos = new List<Vector2>();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            SelModel = Game.Content.Load<Model>("Models\\Plane");
            aTexture = Game.Content.Load<Texture2D>("Textures\\GUI\\ShardiumField");

            base.LoadContent();
        }

        /// <summary>
        /// The Y of Position is ignored. Example: with a field at (100,100), adding (120, y, 100)
        /// is 20 units away, under 32, so nothing is added.
        /// </summary>
        public void AddShardiumField(Vector3 Position)
        {
            Vector2 Pos = new Vector2(Position.X, Position.Z);
            if (IsShardiumFieldNearPos(Position) == -1)
            {
                FieldPos.Add(Pos);
            }
        }

        public Vector2[] GetShardiumFields()
        {
            Vector2[] fp = new Vector2[FieldPos.Count];
            for (int i = 0; i < FieldPos.Count; i++)
            {
                fp[i] = FieldPos[i];
            }
            return fp;
        }

        /// <summary>
        /// Entries are appended to what FieldPos already holds, not replacing it, and each passes
        /// the same 32-unit check, so two close entries in v yield one field.
        /// </summary>
        public void SetShardiumFields(Vector2[] v)
        {
            for (int i = 0; i < v.Length; i++)
            {
                AddShardiumField(new Vector3(v[i].X, 0, v[i].Y));
            }
        }

        /// <summary>
        /// Returns the index of the first field closer than 32 units in XZ, or -1, so list order
        /// decides the result when several fields are near.
        /// </summary>
        public int IsShardiumFieldNearPos(Vector3 Position)
        {
            Vector2 Pos = new Vector2(Position.X, Position.Z);
            for (int i = 0; i < FieldPos.Count; i++)
            {
                if (FieldPos[i] != Vector2.Zero && Vector2.Distance(FieldPos[i], Pos) < 32)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Range multiplies the 32-unit radius, so Range 2 searches within 64 units.
        /// </summary>
        public int IsShardiumFieldNearPos(Vector3 Position, float Range)
        {
            Vector2 Pos = new Vector2(Position.X, Position.Z);
            for (int i = 0; i < FieldPos.Count; i++)
            {
                if (FieldPos[i] != Vector2.Zero && Vector2.Distance(FieldPos[i], Pos) < Range * 32)
                {
                    return i;
                }
            }
            return -1;
        }

        public void UnloadAllShardiumFields()
        {
            FieldPos.Clear();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Additive blending with read-only depth lets the quads brighten the ground and stay
            // hidden behind terrain without writing depth.
            GraphicsDevice.BlendState = BlendState.Additive;
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;

            foreach (ModelMesh Mesh in SelModel.Meshes)
            {
                foreach (ModelMeshPart MeshPart in Mesh.MeshParts)
                {
                    MeshPart.Effect = Main.modelEffects.be;// swap the model's effect to the generic shader
                }
            }

            for (int i = 0; i < FieldPos.Count; i++)
            {
                if (FieldPos[i] != Vector2.Zero)
                {
                    foreach (ModelMesh Mesh in SelModel.Meshes)
                    {
                        foreach (SunBurnBasicEffect effect in Mesh.Effects)
                        {
                            Vector2 Pos = FieldPos[i];
                            // The 0.5 lift keeps the quad just above the ground surface.
                            float yPos = Main.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAt(Pos.X, Pos.Y) + 0.5f;
                            Vector3 POS = new Vector3(Pos.X, yPos, Pos.Y);

                            // Scaled by 3, turned -90 degrees about X so the plane lies flat, then
                            // moved to the field's position.
                            effect.World = Matrix.CreateScale(3.0f) * Matrix.CreateRotationX(MathHelper.ToRadians(-90)) * Matrix.CreateTranslation(POS);                            

                            effect.TextureEnabled = true;
                            effect.Texture = aTexture;
                            effect.View = Main.GameCam.ViewMatrix;
                            effect.Projection = Main.GameCam.ProjectionMatrix;
                        }
                        Mesh.Draw();
                    }
                }
            }
            base.Draw(gameTime);
        }
    }
}
