/*
 * Compact unit record: type ID, owner, HP and two weapon IDs.
 */
namespace Meridian___New_World.Engine.Map
{
    public struct UnitStored
    {
        public int aUnitID;
        public int PlayerID;
        public int HP;
        public int WeaponID1;
        public int WeaponID2;
    }
}
