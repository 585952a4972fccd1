/*
 * Keeps the placement and render state of one decor item: its world matrix, tile coordinates,
 * bounding sphere, rotations, up to three scene objects and two wing curves. FreeAssets removes
 * each scene object that is set from the scene's object manager, drops the reference, and then
 * clears both curves.
 */
using System.Collections.Generic;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework;

using Engine;
using Engine.Audio;

namespace Meridian___New_World.Engine.Elements
{
    public class DecorModel
    {
        public Matrix World = new Matrix();
        public int TileAtX;
        public int TileAtY;
        public int ProfileID;
        public BoundingSphere BSphere = new BoundingSphere();
        public float Rotation;
        public float ModifRotation;
        public int Size;
        public SceneObject obj;
        public SceneObject LightObj;
        public SceneObject SecondaryModel;
        public Vector3 aPos;

        public Curve3D LeftWing;
        public Curve3D RightWing;

        public Matrix LightWorld;
        public Matrix SpotWorld;

        public float aTime;

        public bool IsActive = false;


        /// <summary>
        /// Each reference is nulled after removal, so a repeated call skips the objects already
        /// removed, but the curves are cleared again every time.
        /// </summary>
        public void FreeAssets(SceneInterface scn)
        {
            if (obj != null)
            {
                scn.ObjectManager.Remove(obj);

                for(int i=0; i<obj.RenderableMeshes.Count; i++)
                {
                    RenderableMesh curMesh = obj.RenderableMeshes[i];
                }
                obj = null;
            }

            if (LightObj != null)
            {
                scn.ObjectManager.Remove(LightObj);

                for (int i = 0; i < LightObj.RenderableMeshes.Count; i++)
                {
                    RenderableMesh curMesh = LightObj.RenderableMeshes[i];
                }
                LightObj = null;
            }

            if (SecondaryModel != null)
            {
                scn.ObjectManager.Remove(SecondaryModel);

                for (int i = 0; i < SecondaryModel.RenderableMeshes.Count; i++)
                {
                    RenderableMesh curMesh = SecondaryModel.RenderableMeshes[i];
                }
                SecondaryModel = null;
            }

            // LeftWing and RightWing are not null-checked, so both curves must be assigned before
            // FreeAssets runs or it throws a NullReferenceException.
            LeftWing.ClearCurves();
            RightWing.ClearCurves();
        }
    }
}
