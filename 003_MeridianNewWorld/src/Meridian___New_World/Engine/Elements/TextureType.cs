/*
 * Texture categories for buildings, shardium, turrets, units and named characters. Implicit values
 * start at 0 with tt_Building1 and rise in declaration order.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum TextureType
    {
        tt_Building1,
        tt_Building2,
        tt_Building3,
        tt_Shardium,
        tt_Mech,
        tt_AV_Turret,
        tt_AI_Turret,
        tt_AA_Turret,
        tt_Trooper,
        tt_Tank,
        tt_Fighter,
        tt_Bomber,
        tt_HeavyFighter,
        tt_Vanguard,
        tt_Jenny,
        tt_Daniel,
        tt_Cole,
        tt_Catherine,
        tt_Donovan,
        tt_Crew0,
        tt_Crew1,
        tt_Crew2,
        tt_Crew3,
        tt_Sentinel,
        tt_Daniel_Trooper,
        tt_Heavy_Trooper,
        tt_Mech_Catherine,
        tt_Black,
        tt_Jenny_Trooper,
        tt_Manticore,
        /// <summary>
        /// tt_BDrone is an alias of tt_Building1. Both are 0, so a switch can list only one of
        /// them.
        /// </summary>
        tt_BDrone = tt_Building1
    }
}
