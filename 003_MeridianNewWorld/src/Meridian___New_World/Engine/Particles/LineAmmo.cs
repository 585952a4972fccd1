/*
 * Keeps a fixed pool of 500 beam projectiles and draws each one as two crossed, textured quads
 * stretched between a start and an end point. Shoot takes a free slot and places the beam at the
 * midpoint, oriented along the shot and scaled to its length. For rail shots it also chains new
 * beams to nearby enemy units and subtracts damage from them. Update fades each active beam and
 * spins the rotating ones. Render draws them with the BasicEffect that Main owns. Initialize
 * builds the shared geometry and LoadContent allocates the pool, so both must run before Shoot,
 * Update or Render.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine.Elements;
using Engine.Audio;
using Meridian___New_World.Engine;
using Microsoft.Xna.Framework.Audio;

namespace Meridian___New_World.Engine.Particles
{
   /// <summary>
   /// One pooled beam, holding its world matrix, fade state, texture and blend mode; an inactive
   /// entry is free for Shoot to reuse.
   /// </summary>
   public class LineAmmo
    {
        /// <summary>
        /// cWX scales Z and equals half the beam length, because the model spans -1 to 1 on Z; cWY
        /// scales the cross-section on X and Y.
        /// </summary>
        public float cWX, cWY;
        public float Alpha;
        public bool IsActive;
        public Texture2D aTexture;
        public Matrix World;
        public bool IsRotating;
        /// <summary>
        /// Rotation is the orientation from Shoot. LPos (the midpoint) and Rot (a spin angle in
        /// radians) let Update rebuild World for rotating beams.
        /// </summary>
        public Quaternion Rotation;
        public Vector3 LPos;
        public float Rot;
        public float DisappearSpeed;
        public bool AlphaBlend;
        /// <summary>
        /// Index of the firing unit in Main.Units, or -1 for chained rail beams; RemoveAllShotByID
        /// matches on this value.
        /// </summary>
        public int ShooterID;
    }
    public class AmmoLineDrawer : DrawableGameComponent
    {
        /// <summary>
        /// Allocated in LoadContent and set to null in UnloadContent, so every method that walks it
        /// needs content to be loaded.
        /// </summary>
        private LineAmmo[] LineAmmos;        
        public IndexBuffer indices;
        public VertexDeclaration vertexDecl;
        VertexBuffer vertices;
        private Main aMain;

        IGraphicsDeviceService graphicsService;
        float time;

        /// <summary>
        /// Main supplies the units, players, camera, effects and pause flag that shooting and
        /// drawing read.
        /// </summary>
        public AmmoLineDrawer(Game game, Main OurMain) : base(game) 
        {
            aMain = OurMain;
        }

        public override void Initialize()
        {
            graphicsService = (IGraphicsDeviceService)Game.Services.GetService(typeof(IGraphicsDeviceService));

            vertexDecl = new VertexDeclaration(new VertexElement[] { new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0), new VertexElement(12, VertexElementFormat.Vector2, VertexElementUsage.TextureCoordinate, 0) });

            // Each quad is two triangles sharing a diagonal (0-1-2 and 0-3-2). Render draws four
            // triangles from index 0, which covers the quads on vertices 0 to 7.
            indices = new IndexBuffer(graphicsService.GraphicsDevice,
                IndexElementSize.SixteenBits,
                18, BufferUsage.WriteOnly);

            short[] ind = new short[18];

            ind[0] = 0; ind[1] = 1; ind[2] = 2;
            ind[3] = 0; ind[4] = 3; ind[5] = 2;

            ind[6] = 4; ind[7] = 5; ind[8] = 6;
            ind[9] = 4; ind[10] = 7; ind[11] = 6;

            ind[12] = 8; ind[13] = 9; ind[14] = 10;
            ind[15] = 8; ind[16] = 11; ind[17] = 10;

            indices.SetData(ind);

            // Two unit quads cross along the Z axis: vertices 0 to 3 lie in the X=0 plane and
            // vertices 4 to 7 in the Y=0 plane, so the beam shows width from any side. The first
            // quad samples texture rows 0 to 0.3 and the second rows 0.7 to 1.
            vertices = new VertexBuffer(graphicsService.GraphicsDevice, typeof(VertexPositionTexture), 8, BufferUsage.WriteOnly);
            VertexPositionTexture[] verts = new VertexPositionTexture[8];

            float mnnn = 1.0f;
            float klacks = 1.0f;

            verts[0].Position = new Vector3(0, klacks, -mnnn);
            verts[0].TextureCoordinate.X = 0.0f;
            verts[0].TextureCoordinate.Y = 0.3f;
            verts[1].Position = new Vector3(0, klacks, mnnn);
            verts[1].TextureCoordinate.X = 1.0f;
            verts[1].TextureCoordinate.Y = 0.3f;
            verts[2].Position = new Vector3(0, -klacks, mnnn);
            verts[2].TextureCoordinate.X = 1.0f;
            verts[2].TextureCoordinate.Y = 0.0f;
            verts[3].Position = new Vector3(0, -klacks, -mnnn);
            verts[3].TextureCoordinate.X = 0.0f;
            verts[3].TextureCoordinate.Y = 0.0f;

            verts[4].Position = new Vector3(klacks, 0, -mnnn);
            verts[4].TextureCoordinate.X = 0.0f;
            verts[4].TextureCoordinate.Y = 1.0f;
            verts[5].Position = new Vector3(klacks, 0, mnnn);
            verts[5].TextureCoordinate.X = 1.0f;
            verts[5].TextureCoordinate.Y = 1.0f;
            verts[6].Position = new Vector3(-klacks, 0, mnnn);
            verts[6].TextureCoordinate.X = 1.0f;
            verts[6].TextureCoordinate.Y = 0.7f;
            verts[7].Position = new Vector3(-klacks, 0, -mnnn);
            verts[7].TextureCoordinate.X = 0.0f;
            verts[7].TextureCoordinate.Y = 0.7f;                        

            vertices.SetData<VertexPositionTexture>(verts);

            base.Initialize();
        }
        protected override void LoadContent()
        {
            // Every slot starts inactive, so the first Shoot takes slot 0.
            LineAmmos = new LineAmmo[500];
            for (int p = 0; p < LineAmmos.Length; p++)
            {
                LineAmmos[p] = new LineAmmo();
                LineAmmos[p].IsActive = false;
            }

            base.LoadContent();
        }
        protected override void UnloadContent()
        {
            // ClearAmmos walks the array, so it must run before the array is released.
            ClearAmmos();
            LineAmmos = null;
            
            base.UnloadContent();
        }
        public void ClearAmmos()
        {
            foreach (LineAmmo la in LineAmmos)
            {
                la.IsActive = false;
            }
        }
        /// <summary>
        /// Gives a heading in degrees, with the X difference as the first Atan2 argument. A
        /// difference of (0, 1) gives 0 and (1, 0) gives about 90; the divisor 3.14159 approximates
        /// pi.
        /// </summary>
        public float GetRotation(Vector2 Pos, Vector2 TPos)
        {
            return (float)Math.Atan2(Pos.X - TPos.X, Pos.Y - TPos.Y) * 180 / 3.14159f;
        }
        /// <summary>
        /// Deactivates every beam fired by the given unit; passing -1 clears all chained rail
        /// beams.
        /// </summary>
        public void RemoveAllShotByID(int ID)
        {
            foreach (LineAmmo la in LineAmmos)
            {
                if (la.ShooterID == ID)
                    la.IsActive = false;
            }
        }

        /// <summary>
        /// Claims the first inactive slot and returns straight away. If all 500 slots are active,
        /// the shot is dropped, including any rail damage. WeaponTex is a content asset name; the
        /// game's ContentManager caches it after the first load.
        /// </summary>
        public void Shoot(Vector3 FromPos, Vector3 ToPos, string WeaponTex, bool Rotating, float DisappearSpd, bool AlphaBlend, int UnitID, bool IsRail)
        {
            Vector3 Position = Vector3.Zero;
            for (int i = 0; i < LineAmmos.Length; i++)
            {
                if (LineAmmos[i].IsActive == false)
                {
                    // On each axis this gives the midpoint of the two ends: from X 10 to X 30
                    // gives 10 + 10 = 20, and the reverse order gives the same value.
                    if (ToPos.X > FromPos.X)
                        Position.X = FromPos.X + ((ToPos.X - FromPos.X) / 2);
                    if (ToPos.X < FromPos.X)
                        Position.X = ToPos.X + ((FromPos.X - ToPos.X) / 2);
                    if (ToPos.X == FromPos.X)
                        Position.X = FromPos.X;

                    if (ToPos.Y > FromPos.Y)
                        Position.Y = FromPos.Y + ((ToPos.Y - FromPos.Y) / 2);
                    if (ToPos.Y < FromPos.Y)
                        Position.Y = ToPos.Y + ((FromPos.Y - ToPos.Y) / 2);
                    if (ToPos.Y == FromPos.Y)
                        Position.Y = FromPos.Y;

                    if (ToPos.Z > FromPos.Z)
                        Position.Z = FromPos.Z + ((ToPos.Z - FromPos.Z) / 2);
                    if (ToPos.Z < FromPos.Z)
                        Position.Z = ToPos.Z + ((FromPos.Z - ToPos.Z) / 2);
                    if (ToPos.Z == FromPos.Z)
                        Position.Z = FromPos.Z;

                    // The model lies along Z, so its orientation is built from the unit vector
                    // pointing from the target back to the source. When the X coordinates match,
                    // the orientation is replaced by identity.
                    Vector3 Direction = Vector3.Normalize(FromPos - ToPos);
                    LineAmmos[i].Rotation = Utility.GetRotation(Vector3.Backward, Direction, Vector3.Up);                    

                    if (FromPos.X == ToPos.X)
                        LineAmmos[i].Rotation = Quaternion.Identity;

                    // The length is halved because the model spans two units on Z. A 200-unit shot
                    // gives cWX 100, a beam from -100 to 100 around the midpoint; cWY 15 makes it
                    // 30 units thick.
                    LineAmmos[i].cWX = Utility.Distance(FromPos,ToPos) / 2;
                    LineAmmos[i].cWY = 15;

                    // The beam is scaled first, then oriented, then moved to the midpoint, so the
                    // stretch follows the beam's own Z axis rather than a world axis.
                    LineAmmos[i].World = Matrix.CreateScale(LineAmmos[i].cWY, LineAmmos[i].cWY, LineAmmos[i].cWX) *
                    Matrix.CreateFromQuaternion(LineAmmos[i].Rotation) *
                    Matrix.CreateTranslation(Position);

                    LineAmmos[i].Alpha = 1.0f;
                    // The slot is marked active before the rail block, so the nested Shoot calls
                    // below take other slots.
                    LineAmmos[i].IsActive = true;

                    // A rail shot from a valid unit hits every unit that meets all of these: its
                    // behavior is not neutral, it belongs to another player, and that player's
                    // control is not neutral. It must also lie, on the XZ plane, closer than 320
                    // to the impact point but farther than its UnitSize times 32.
                    if (UnitID > -1 && UnitID < aMain.Units.Length)
                        if (aMain.Units[UnitID] != null) 
                            if (IsRail == true)
                            {
                                for (int c = 0; c < aMain.Units.Length; c++)
                                    if (aMain.Units[c] != null)
                                        if (aMain.Units[c].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[c].Player != aMain.Units[UnitID].Player && aMain.Players[aMain.Units[c].Player].Control != ControlType.ct_Neutral)
                                            if (Utility.Distance(new Vector3(ToPos.X,0,ToPos.Z), new Vector3(aMain.Units[c].RealPos.X, 0, aMain.Units[c].RealPos.Z)) < 320)
                                                if (Utility.Distance(new Vector3(ToPos.X, 0, ToPos.Z), new Vector3(aMain.Units[c].RealPos.X, 0, aMain.Units[c].RealPos.Z)) > aMain.Units[c].UnitData.UnitSize * 32)
                                                {
                                                    Vector3 NewFromPos = new Vector3(ToPos.X,ToPos.Y + 50,ToPos.Z);
                                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, NewFromPos);
                                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, aMain.Units[c].RealPos);
                                                    // The chained beam starts 50 units above the impact
                                                    // point, is not a rail shot and has shooter -1, so
                                                    // it never chains further.
                                                    aMain.LineProjectiles.Shoot(NewFromPos, aMain.Units[c].RealPos, "Particles\\Weapon_Railgun\\RailGun", true, 1.0f, false, -1, false);
                                                    // Damage uses the shooter's first weapon: WDamage
                                                    // minus Armor when that is positive, otherwise 1.
                                                    // WDamage 40 against Armor 15 removes 25, and
                                                    // against Armor 50 removes 1; HP is then clamped at
                                                    // 0.
                                                    if (aMain.Units[c].Armor < aMain.Units[UnitID].Weapons[0].WDamage)
                                                        aMain.Units[c].HP_Current = aMain.Units[c].HP_Current - (aMain.Units[UnitID].Weapons[0].WDamage - aMain.Units[c].Armor);

                                                    if (aMain.Units[c].Armor >= aMain.Units[UnitID].Weapons[0].WDamage)
                                                        aMain.Units[c].HP_Current = aMain.Units[c].HP_Current - 1;

                                                    if (aMain.Units[c].HP_Current < 0)
                                                        aMain.Units[c].HP_Current = 0;
                                                    
                                                    aMain.Units[c].LastDamageWasFromPlayer = true;                                                    
                                                }
                            }

                    LineAmmos[i].DisappearSpeed = DisappearSpd;
                    LineAmmos[i].aTexture = Game.Content.Load<Texture2D>(WeaponTex);
                    LineAmmos[i].AlphaBlend = AlphaBlend;
                    LineAmmos[i].IsRotating = Rotating;
                    // A rotating beam keeps its midpoint and a random starting spin, so Update can
                    // rebuild World every frame.
                    if (Rotating == true)
                    {
                        LineAmmos[i].LPos = Position;
                        LineAmmos[i].Rot = Utility.RandomBetween(0,100);
                    }
                    LineAmmos[i].ShooterID = UnitID;
                    return;
                }
            }
        }
        public override void Update(GameTime gameTime)
        {
            // time holds the seconds since the last frame. While weapons are paused, beams neither
            // fade nor spin.
            time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (aMain.PauseWeaponBehavior == true)
                return;

            for (int i = 0; i < LineAmmos.Length; i++)
            {
                if (LineAmmos[i].IsActive == true)
                {
                    // Alpha falls from 1 by DisappearSpeed per second, so a speed of 1 lasts one
                    // second and a speed of 2 lasts half a second.
                    LineAmmos[i].Alpha -= time * LineAmmos[i].DisappearSpeed;
                    if (LineAmmos[i].Alpha <= 0)
                        LineAmmos[i].IsActive = false;

                    if (LineAmmos[i].IsRotating == true)
                    {
                        // Spins at 5 radians per second about the beam's own long axis, because
                        // the Z rotation comes before the orientation.
                        LineAmmos[i].Rot += time * 5;
                        LineAmmos[i].World = Matrix.CreateScale(LineAmmos[i].cWY, LineAmmos[i].cWY, LineAmmos[i].cWX) *
                            Matrix.CreateRotationZ(LineAmmos[i].Rot) * Matrix.CreateFromQuaternion(LineAmmos[i].Rotation) *    
                            Matrix.CreateTranslation(LineAmmos[i].LPos);
                    }                                        
                }
            }
            base.Update(gameTime);
        }
        public void Render(GameTime gameTime)
        {
            float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            time *= 0.5f;

            // Additive blending, depth testing without depth writes and no culling let overlapping
            // beams add up. Solid geometry still hides them, and both faces of each quad show.
            GraphicsDevice.BlendState = BlendState.Additive;
            GraphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            GraphicsDevice.RasterizerState = RasterizerState.CullNone;
                       
            aMain.modelEffects.be.View = aMain.GameCam.ViewMatrix;
            aMain.modelEffects.be.Projection = aMain.GameCam.ProjectionMatrix;
            aMain.modelEffects.be.TextureEnabled = true;            
                                
            GraphicsDevice.Indices = indices;            
            int j;
            for (int i = 0; i < LineAmmos.Length; i++)
            {
                if (LineAmmos[i].IsActive == true)
                {                    
                    // The blend state is switched only when a beam's mode differs from the current
                    // state.
                    if ((LineAmmos[i].AlphaBlend == false) && (GraphicsDevice.BlendState != BlendState.Additive))
                        GraphicsDevice.BlendState = BlendState.Additive;

                    if ((LineAmmos[i].AlphaBlend == true) && (GraphicsDevice.BlendState != BlendState.AlphaBlend))
                        GraphicsDevice.BlendState = BlendState.AlphaBlend;
                    
                    GraphicsDevice.SetVertexBuffer(vertices);
                    // Beams whose centre is 5000 or more from the camera are skipped.
                    if (Utility.Distance(LineAmmos[i].World.Translation, aMain.GameCam.Position) < 5000)
                        if (LineAmmos[i] != null)
                    {                                                                
                        aMain.modelEffects.be.World = LineAmmos[i].World;
                        aMain.modelEffects.be.Texture = LineAmmos[i].aTexture;
                        aMain.modelEffects.be.Alpha = LineAmmos[i].Alpha;
                        aMain.modelEffects.be.CurrentTechnique.Passes[0].Apply();
                       
                        // The same four triangles are drawn three times, so their contribution
                        // builds up under either blend state.
                        for (j = 0; j < 3; j++)
                        {
                            GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 8, 0, 4);
                        }
                    }                    
                }               
            }           
            // Restores full alpha on the shared effect, so later users of it are not drawn faded.
            aMain.modelEffects.be.Alpha = 1.0f;            
        }
    }    
}
