/*
 * One conversation entry: sound, text, face, speaker name and its reply links. Links is null in a
 * zeroed struct until a list is assigned.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Meridian___New_World.Engine.Map;
using System.Xml.Serialization;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public struct ConvItem
    {
        public int SoundID;
        public string ConvTxt;
        public int FaceID;
        public string NameTxt;
        
        public List<ConvLink> Links;
    }
}
