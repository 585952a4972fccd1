/*
 * Per-player map state: shardium, control and difficulty, builder choice, AI settings and timing,
 * restricted names and research flags. Its arrays are null in a zeroed struct and are shared
 * between copies.
 */
using Meridian___New_World.Engine.Elements;

namespace Meridian___New_World.Engine.Map
{
    public struct PlayerData
    {
        public int Shardium;
        public ControlType Control;
        public ComputerDifficulty Difficulty;
        public bool SelectedBuilder;
        public int BuilderID;
        public bool[] AIEvents;
        public bool PowerIssue;
        public bool DistantAttacker;
        public string[] Restricted;
        public bool[] ResearchTechs;
        public int AIEnergy;
        public int InitialDelay;
        public float AIDelay;
        public bool IgnoreFood;
    }
}
