using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;

namespace WaterObject
{
    /// <summary>
    /// The map's water plane: its scene object (whose Visibility the scripts and loaders switch)
    /// and its World matrix, a translation to the map centre at the water height
    /// (MapScripts.Set_Water_Level).
    /// </summary>
    public class Water
    {
        public SceneObject waterObj;
        public Matrix World = Matrix.Identity;
    }
}
