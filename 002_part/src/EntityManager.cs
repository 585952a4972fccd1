using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;

/// <summary>
/// One piece of decor: its type, the cell it stands on, its footprint in cells and its place.
/// </summary>
public sealed class EntityItem
{
    public int TypeId;
    public int GridX;
    public int GridZ;
    public int Size;
    public Matrix World;
    public SceneObject Entity;
}

/// <summary>
/// The decor on the map. Items has a fixed number of slots; a removed piece leaves its slot null.
/// Each piece is a scene object shown with the editor's marker model ("pillar", as regions use).
/// </summary>
public sealed class EntityManager : GameComponent
{
    public EntityItem[] Items = new EntityItem[128 * 128];
    private MapEditor editor;
    private Model model;

    public EntityManager(Game game, MapEditor editor)
        : base(game)
    {
        this.editor = editor;
    }

    public override void Initialize()
    {
        model = Game.Content.Load<Model>("pillar");
        base.Initialize();
    }

    /// <summary>
    /// Puts a piece of the given type at the position, in the first free slot, with a footprint of
    /// one cell. Nothing is placed once every slot is taken.
    /// </summary>
    public void Place(Vector3 position, int typeId, int gridX, int gridZ)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] == null)
            {
                EntityItem item = new EntityItem();
                item.TypeId = typeId;
                item.GridX = gridX;
                item.GridZ = gridZ;
                item.Size = 1;
                item.World = Matrix.CreateTranslation(position);
                item.Entity = new SceneObject(model, editor.Overview.MaterialEffects[0], "Decor" + i);
                item.Entity.World = Matrix.CreateScale(editor.worldScale) * Matrix.CreateTranslation(position * editor.worldScale);
                editor.SceneHost.ObjectManager.Submit(item.Entity);
                Items[i] = item;
                return;
            }
        }
    }

    // Random scatter places its pieces the same way.
    public void Spawn(Vector3 position, int typeId, int gridX, int gridZ)
    {
        Place(position, typeId, gridX, gridZ);
    }

    public void Clear()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] != null)
            {
                editor.SceneHost.ObjectManager.Remove(Items[i].Entity);
                Items[i] = null;
            }
        }
    }

    public void Render(GameTime gameTime)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] != null)
            {
                model.Draw(Items[i].Entity.World, editor.Camera.View, editor.Camera.Projection);
            }
        }
    }
}
