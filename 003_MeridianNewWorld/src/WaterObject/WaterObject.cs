/*
 * Delegate type that takes a reflection matrix, for object-rendering callbacks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WaterObject
{
    public delegate void RenderObjects(Matrix reflectionMatrix);
}
