/*
 * GameModeState names a game mode or options page, and MenuState names the main, single-player or
 * options menu; each defaults to its first member.
 */
namespace Meridian___New_World.Engine.Screens
{
    public enum GameModeState
    {
        g_None,
        g_Campaign,
        g_Skirmish,
        g_CustomGame,
        g_LoadGame,
        g_GraphOptions,
        g_AudioOptions,
        g_ControlOptions
    }
    public enum MenuState
    {
        m_Main,
        m_Single,
        m_Options
    }
}
