/*
 * Names the game's sound effects. Every member has an explicit value, and the values run from 0 to
 * 32 without gaps. A cast to int therefore gives a dense index from 0 to 32, and reordering the
 * lines changes no value.
 */
namespace Engine.Audio
{
    public enum SoundEffectName
    {
        Achi = 0,
        Alarm = 1,
        Dmg = 2,
        Explosion = 3,
        PressBtn = 4,
        PlaceBuilding = 5,
        PowerDown = 6,
        PowerUp = 7,
        Damage = 8,
        Repair = 9,
        LevelUp = 10,
        Boost = 11,
        Message = 12,
        Spying = 13,
        ExploSkill = 14,
        ShieldHit = 15,
        CreateShardium = 16,
        BuildingExplosion = 17,
        BombExplosion = 18,
        AirStartExplosion = 19,
        RocketHit = 20,
        AddProduction = 21,
        CmdOpen = 22,
        CmdClose = 23,
        MenuOpen = 24,
        MenuClose = 25,
        SkillUnlock = 26,
        InterfaceError = 27,
        ResearchComplete = 28,
        PanelOpen = 29,
        PanelClose = 30,
        SentinelXPlo = 31,
        VCharged = 32
    }
}
