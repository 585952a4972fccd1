/*
 * Environment kinds. Default comes first, so a zeroed value reads as Default.
 */
using System.Xml.Serialization;

namespace Meridian___New_World.Engine.Elements
{
    public enum EnvType
    {
        Default,
        Menu,
        Daylight,
        Foggy,
        Cave,
        Dry,
        Wasteland,
        Winter,
        Interior,
        Complex
    }
}
