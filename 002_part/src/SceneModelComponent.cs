/*
 * One catalog object is placed on the terrain grid and kept registered with the lighting system's
 * object manager. The constructor stores the grid cell, level, template id, host editor and the
 * terrain chunk size. LoadContent resolves the template through PresetCatalog, picks a material
 * variant, positions the object from the grid cell and height map, loads its model and submits a
 * SceneObject. Every Update rebuilds the world matrix and pushes it into each mesh effect and the
 * SceneObject, so changes to the cell, RotationY, terrain height or Host.worldScale show on the
 * next frame. UnloadContent removes the object, and Host.StatusCode is a shared counter that keeps
 * object names distinct.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public sealed class SceneModelComponent : DrawableGameComponent
{
    /// <summary>
    /// Null until LoadContent resolves it from TemplateId.
    /// </summary>
    public UnitData Template;
    private Texture2D Texture;
    private Texture2D Texture_Red;
    private Texture2D Texture_Green;
    private Texture2D Texture_Blue;

    public Model SceneModel;
    public Model AltModel;
    public Texture2D ProxyTexture;

    /// <summary>
    /// Catalog key passed to PresetCatalog.GetCameraPreset in LoadContent.
    /// </summary>
    public int TemplateId;
    public int Capacity;
    public int SlotIndex;

    /// <summary>
    /// Selects the row (1 to 4) used by SetVariant; other values leave VariantIndex unchanged.
    /// </summary>
    public int Level;

    /// <summary>
    /// Grid cell: world X and Z are the cell times the chunk size, and the height map is sampled at
    /// the cell itself.
    /// </summary>
    public int GridX;
    public int GridZ;

    /// <summary>
    /// Degrees, taken from Template.Duration at load and converted to radians when matrices are
    /// built.
    /// </summary>
    public float RotationY;

    /// <summary>
    /// Unscaled by Host.worldScale; e.g. Scale2 3.5 with chunk size 16 gives radius 3.5 / 1.75 * 16
    /// = 32.
    /// </summary>
    public BoundingSphere Bounds;

    /// <summary>
    /// Index into Host.Overview.MaterialEffects for the SceneObject's effect; stays 0 when no rule
    /// matches.
    /// </summary>
    public int VariantIndex;

    /// <summary>
    /// Registered with the object manager between LoadContent and UnloadContent, null afterwards.
    /// </summary>
    private SynapseGaming.LightingSystem.Rendering.SceneObject Scene_Object;

    /// <summary>
    /// Matrix from load time; Update recomputes the matrix without storing it here.
    /// </summary>
    public Matrix WorldMatrix;

    /// <summary>
    /// Read once in the constructor, so P1.MapView.Terrain must already exist when this component
    /// is created.
    /// </summary>
    private Int32 Setting_Chunk_Size;

    public MapEditor Host;

    // *--------
    // | Program

    public SceneModelComponent( Game game, MapEditor P1, int pTerrain, int pLevel, int pChunk_X, int pChunk_Z )
        : base( game )
    {
        this.GridX = pChunk_X;
        this.GridZ = pChunk_Z;

        this.Level = pLevel;

        this.Setting_Chunk_Size = P1.MapView.Terrain.GetChunkSize();

        this.Host = P1;

        this.TemplateId = pTerrain;
    }

    protected override void LoadContent()
    {
        // Every template-derived field stays at its default until this runs.
        this.Template = PresetCatalog.GetCameraPreset( this.TemplateId );

        this.Capacity = this.Template.Speed;

        this.RotationY = this.Template.Duration;

        // Category 4 templates skip SetVariant; only those with Team 6 get variant 12, the rest
        // keep 0.
        if( this.Template.Stats != (ObjectCategory)( 4 ) )
        {
            SetVariant( this.Level, true );
        }

        if( this.Template.Stats == (ObjectCategory)( 4 ) && this.Template.Team == (AttackPattern)( 6 ) )
        {
            this.VariantIndex = 12;
        }

        // *--------
        // | Chunk

        Vector3 chunk_pos = Vector3.Zero;

        // E.g. cell (3, 5) with chunk size 16 gives X 48, Z 80; Y is the height at the cell lifted
        // by 5.
        chunk_pos.X = GridX * Setting_Chunk_Size;
        chunk_pos.Z = GridZ * Setting_Chunk_Size;

        chunk_pos.Y = Host.MapView.Terrain.GetHeightMap().GetHeight( GridX, GridZ ) + 5;

        Bounds = new BoundingSphere( chunk_pos, ( Template.Scale2 / 1.75f * Setting_Chunk_Size ) );

        // *--------
        // | Model

        SceneModel = Host.Repository.Load<Model>( Template.Description );

        // With XNA's row-vector order the model is scaled, tilted about X by Template.Cooldown
        // degrees, turned about Y by RotationY, moved to the scaled cell position, then offset by
        // Template.Velocity, which worldScale does not scale.
        WorldMatrix = Matrix.CreateScale( Template.Scale2 * Template.Weight * Host.worldScale )
           * Matrix.CreateRotationX( MathHelper.ToRadians( Template.Cooldown ) )
           * Matrix.CreateRotationY( MathHelper.ToRadians( RotationY ) )
           * Matrix.CreateTranslation( chunk_pos * Host.worldScale )
           * Matrix.CreateTranslation( Template.Velocity );

        // VariantIndex must be a valid index into MaterialEffects here. The name suffix comes from
        // Host.StatusCode, which is then bumped so the next object gets a different name.
        Scene_Object = new SynapseGaming.LightingSystem.Rendering.SceneObject( SceneModel, (Effect)Host.Overview.MaterialEffects[this.VariantIndex], Template.Name + Convert.ToString( Host.StatusCode ) );
        Host.StatusCode++;
        Scene_Object.UpdateType = (SynapseGaming.LightingSystem.Core.UpdateType)1;
        Scene_Object.Visibility = (SynapseGaming.LightingSystem.Core.ObjectVisibility)7;
        Scene_Object.World = WorldMatrix;
        // Registration here is undone by Remove in UnloadContent.
        Host.SceneHost.ObjectManager.Submit( Scene_Object );

        base.LoadContent();
    }

    /// <summary>
    /// Needs LoadContent to have created Scene_Object. Repeats the load-time formula per mesh,
    /// sampling the height map again so terrain edits move the object; each pass assigns the same
    /// matrix to Scene_Object.World.
    /// </summary>
    public void RefreshMeshEffects()
    {
        foreach( SynapseGaming.LightingSystem.Rendering.RenderableMesh mesh in Scene_Object.RenderableMeshes )
        {
            Vector3 chunk_pos = Vector3.Zero;

            chunk_pos.X = GridX * Setting_Chunk_Size;
            chunk_pos.Z = GridZ * Setting_Chunk_Size;

            chunk_pos.Y = Host.MapView.Terrain.GetHeightMap().GetHeight( GridX, GridZ ) + 5;

            Matrix world = Matrix.CreateScale( Template.Scale2 * Template.Weight * Host.worldScale )
               * Matrix.CreateRotationX( MathHelper.ToRadians( Template.Cooldown ) )
               * Matrix.CreateRotationY( MathHelper.ToRadians( RotationY ) )
               * Matrix.CreateTranslation( chunk_pos * Host.worldScale )
               * Matrix.CreateTranslation( Template.Velocity );

            // Each mesh effect is cast to the forward LightingEffect to set its World matrix and
            // to render back faces via DoubleSided.
            SynapseGaming.LightingSystem.Effects.Forward.LightingEffect effectForward =
                mesh.Effect as SynapseGaming.LightingSystem.Effects.Forward.LightingEffect;

            effectForward.World = world;

            Scene_Object.World = world;

            effectForward.DoubleSided = true;
        }
    }

    /// <summary>
    /// Sets Level and maps (Level, Team) to a material index; it does not touch the effect already
    /// given to the SceneObject in LoadContent. Each team has a base index and the level adds Level
    /// - 1: e.g. Team 8 starts at 41, so Level 3 gives 43, and Team 0 runs 0 to 3.
    /// </summary>
    public void SetVariant( int id, bool texture )
    {
        Level = id;

        // Level 1 rows hold each team's base index; Team 6 and any unlisted team leave
        // VariantIndex unchanged.
        if( Level == 1 )
        {
            if( (int)Template.Team == 0 )
            {
                VariantIndex = 0;
            }

            if( Template.Team == (AttackPattern)( 1 ) )
            {
                VariantIndex = 4;
            }

            if( Template.Team == (AttackPattern)( 2 ) )
            {
                VariantIndex = 8;
            }

            if( Template.Team == (AttackPattern)( 7 ) )
            {
                VariantIndex = 17;
            }

            if( Template.Team == (AttackPattern)( 8 ) )
            {
                VariantIndex = 41;
            }

            if( Template.Team == (AttackPattern)( 10 ) )
            {
                VariantIndex = 45;
            }

            if( Template.Team == (AttackPattern)( 11 ) )
            {
                VariantIndex = 53;
            }

            if( Template.Team == (AttackPattern)( 12 ) )
            {
                VariantIndex = 57;
            }

            if( Template.Team == (AttackPattern)( 13 ) )
            {
                VariantIndex = 61;
            }

            if( Template.Team == (AttackPattern)( 3 ) )
            {
                VariantIndex = 65;
            }

            if( Template.Team == (AttackPattern)( 4 ) )
            {
                VariantIndex = 69;
            }

            if( Template.Team == (AttackPattern)( 5 ) )
            {
                VariantIndex = 93;
            }

            if( Template.Team == (AttackPattern)( 9 ) )
            {
                VariantIndex = 79;
            }

            if( Template.Team == (AttackPattern)( 14 ) )
            {
                VariantIndex = 116;
            }
        }

        if( Level == 2 )
        {
            if( (int)Template.Team == 0 )
            {
                VariantIndex = 1;
            }

            if( Template.Team == (AttackPattern)( 1 ) )
            {
                VariantIndex = 5;
            }

            if( Template.Team == (AttackPattern)( 2 ) )
            {
                VariantIndex = 9;
            }

            if( Template.Team == (AttackPattern)( 7 ) )
            {
                VariantIndex = 18;
            }

            if( Template.Team == (AttackPattern)( 8 ) )
            {
                VariantIndex = 42;
            }

            if( Template.Team == (AttackPattern)( 10 ) )
            {
                VariantIndex = 46;
            }

            if( Template.Team == (AttackPattern)( 11 ) )
            {
                VariantIndex = 54;
            }

            if( Template.Team == (AttackPattern)( 12 ) )
            {
                VariantIndex = 58;
            }

            if( Template.Team == (AttackPattern)( 13 ) )
            {
                VariantIndex = 62;
            }

            if( Template.Team == (AttackPattern)( 3 ) )
            {
                VariantIndex = 66;
            }

            if( Template.Team == (AttackPattern)( 4 ) )
            {
                VariantIndex = 70;
            }

            if( Template.Team == (AttackPattern)( 5 ) )
            {
                VariantIndex = 94;
            }

            if( Template.Team == (AttackPattern)( 9 ) )
            {
                VariantIndex = 80;
            }

            if( Template.Team == (AttackPattern)( 14 ) )
            {
                VariantIndex = 117;
            }
        }

        if( Level == 3 )
        {
            if( (int)Template.Team == 0 )
            {
                VariantIndex = 2;
            }

            if( Template.Team == (AttackPattern)( 1 ) )
            {
                VariantIndex = 6;
            }

            if( Template.Team == (AttackPattern)( 2 ) )
            {
                VariantIndex = 10;
            }

            if( Template.Team == (AttackPattern)( 7 ) )
            {
                VariantIndex = 19;
            }

            if( Template.Team == (AttackPattern)( 8 ) )
            {
                VariantIndex = 43;
            }

            if( Template.Team == (AttackPattern)( 10 ) )
            {
                VariantIndex = 47;
            }

            if( Template.Team == (AttackPattern)( 11 ) )
            {
                VariantIndex = 55;
            }

            if( Template.Team == (AttackPattern)( 12 ) )
            {
                VariantIndex = 59;
            }

            if( Template.Team == (AttackPattern)( 13 ) )
            {
                VariantIndex = 63;
            }

            if( Template.Team == (AttackPattern)( 3 ) )
            {
                VariantIndex = 67;
            }

            if( Template.Team == (AttackPattern)( 4 ) )
            {
                VariantIndex = 71;
            }

            if( Template.Team == (AttackPattern)( 5 ) )
            {
                VariantIndex = 95;
            }

            if( Template.Team == (AttackPattern)( 9 ) )
            {
                VariantIndex = 81;
            }

            if( Template.Team == (AttackPattern)( 14 ) )
            {
                VariantIndex = 118;
            }
        }

        // Level 4 values are the Level 1 bases plus 3.
        if( Level == 4 )
        {
            if( (int)Template.Team == 0 )
            {
                VariantIndex = 3;
            }

            if( Template.Team == (AttackPattern)( 1 ) )
            {
                VariantIndex = 7;
            }

            if( Template.Team == (AttackPattern)( 2 ) )
            {
                VariantIndex = 11;
            }

            if( Template.Team == (AttackPattern)( 7 ) )
            {
                VariantIndex = 20;
            }

            if( Template.Team == (AttackPattern)( 8 ) )
            {
                VariantIndex = 44;
            }

            if( Template.Team == (AttackPattern)( 10 ) )
            {
                VariantIndex = 48;
            }

            if( Template.Team == (AttackPattern)( 11 ) )
            {
                VariantIndex = 56;
            }

            if( Template.Team == (AttackPattern)( 12 ) )
            {
                VariantIndex = 60;
            }

            if( Template.Team == (AttackPattern)( 13 ) )
            {
                VariantIndex = 64;
            }

            if( Template.Team == (AttackPattern)( 3 ) )
            {
                VariantIndex = 68;
            }

            if( Template.Team == (AttackPattern)( 4 ) )
            {
                VariantIndex = 72;
            }

            if( Template.Team == (AttackPattern)( 5 ) )
            {
                VariantIndex = 96;
            }

            if( Template.Team == (AttackPattern)( 9 ) )
            {
                VariantIndex = 82;
            }

            if( Template.Team == (AttackPattern)( 14 ) )
            {
                VariantIndex = 119;
            }
        }
    }

    /// <summary>
    /// Removing the object from the manager stops the lighting system from drawing it after this
    /// component unloads.
    /// </summary>
    protected override void UnloadContent()
    {
        Host.SceneHost.ObjectManager.Remove( Scene_Object );

        Scene_Object = null;

        base.UnloadContent();
    }

    public override void Update( GameTime gameTime )
    {
        // Runs every frame so position and scale follow the host and terrain.
        RefreshMeshEffects();

        base.Update( gameTime );
    }
}
