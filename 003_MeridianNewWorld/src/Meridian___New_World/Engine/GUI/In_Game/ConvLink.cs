/*
 * One conversation link: its button text, a target ID, a function flag with a function name, and
 * the transmission's text, face, sound, speaker and delay.
 */
using Microsoft.Xna.Framework;
using Meridian___New_World.Engine.Map;
using System.Xml.Serialization;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public struct ConvLink
    {
        public string LinkTxt;
        public int LinkID;
        public bool LinksToFunction;
        public string FuncName;
        public string TransmissionTxt;
        public int FaceID;
        public int SoundID;
        public string NameID;
        public float TrDelay;
    }
}
