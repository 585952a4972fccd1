/*
 * Holds one objective's text and text identifier, whether it is completed or active, and a byte
 * Alpha value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine.Map;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public class Objective
    {
        public string TextID;
        public string Text;
        public bool Completed;
        public byte Alpha;
        public bool IsActive;

        public Objective()
        {
        }
    }
}
