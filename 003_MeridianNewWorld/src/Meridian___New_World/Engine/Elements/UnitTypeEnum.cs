/*
 * Gives each building the AI places the value of the matching TypeCollections.Unit_ID member, so
 * casting a member to int or to Unit_ID yields that same number.
 */
namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// The buildings the AI places, as positions in TypeCollections.UnitTypes (the Unit_ID
    /// numbers).
    /// </summary>
    public enum UnitTypeEnum
    {
        u_Infantry_Barracks = (int)TypeCollections.Unit_ID.Infantry_Barracks,
        u_Light_Factory = (int)TypeCollections.Unit_ID.Light_Factory,
        u_Lab = (int)TypeCollections.Unit_ID.Lab,
        u_Landing_Pad = (int)TypeCollections.Unit_ID.Landing_Pad,
        u_Heavy_Factory = (int)TypeCollections.Unit_ID.Heavy_Factory,
        /// <summary>
        /// The values of these members, like those above, come from Unit_ID, so their order in this
        /// list sets none of them.
        /// </summary>
        o_Turret_Center = (int)TypeCollections.Unit_ID.Turret_Center,
        o_A_Vehicle_Turret = (int)TypeCollections.Unit_ID.A_Vehicle_Turret,
        o_A_Air_Turret = (int)TypeCollections.Unit_ID.A_Air_Turret
    }
}
