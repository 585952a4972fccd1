/*
 * One command-card slot: its kind, an index, and four flags naming buildings it requires. A zeroed
 * struct has ElementType Empty.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Elements
{
    public struct CommandCardElement
    {
        public CommandCardElementType ElementType;
        public int ElementIndex;
        public bool RequiresLab;
        public bool RequiresLFactory;
        public bool RequiresBarracks;
        public bool RequiresTurretCenter;
    }
}
