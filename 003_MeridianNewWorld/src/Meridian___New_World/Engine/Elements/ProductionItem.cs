/*
 * One entry of a unit's production queue. ProducingWeapons is an array, so copies of the struct
 * share the same weapon list.
 */
using Meridian___New_World.Engine.Map;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;

namespace  Meridian___New_World.Engine.Elements
{
    public struct ProductionItem
    {
        public float ProduceTime;
        public int[] ProducingWeapons;
        public int ProducingID;
        public float AnimScale;
    }
}
