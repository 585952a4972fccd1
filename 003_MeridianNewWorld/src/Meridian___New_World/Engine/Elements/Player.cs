/*
 * Holds one player's state as public fields that other game code reads and writes. These cover
 * Shardium and its storage cap, used and maximum power and food, AI flags, timers and energy, and
 * per-tech research flags. SetDifficulty turns the player into an enabled computer opponent with a
 * start delay. The research methods map a tech name to its index in TypeCollections.ResearchTypes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;
using Microsoft.Xna.Framework.Input;
using Engine.Audio;

namespace Meridian___New_World.Engine.Elements
{
    public class Player
    {
        public int Shardium = 0;
        public int MaxShardiumStorage = 0;
        public int UsedPower = 0;
        public int MaxPower = 0;
        public int UsedFood = 0;
        public int MaxFood = 0;
        public bool EnemyHasAir = false;
        public bool IgnoreFood = false;
        public ControlType Control;
        /// <summary>
        /// Fixed sizes: 4 Detected flags, 512 AIEvents flags and 32 research flags;
        /// NearbyShardiumFields stays null until assigned.
        /// </summary>
        public bool[] Detected = new bool[4];
        public bool UnderAttack = false;
        public bool SelectedBuilder = false;
        public int BuilderID = 0;
        public bool[] AIEvents = new bool[512];
        public bool PowerIssue = false;
        public bool DistantAttacker = false;
        public int InitialDelay = 0;
        public List<int> NearbyShardiumFields;
        public List<string> Restricted = new List<string>();
        public bool[] ResearchTechs = new bool[32];
        public int AIEnergy = 0;
        public float AIDelay = 0.0f;
        public ComputerDifficulty Difficulty = ComputerDifficulty.cd_Normal;
        public bool EnableThisAI;

        public Player()
        {
            EnableThisAI = false;
        }

        /// <summary>
        /// Strings other than the three handled here leave Control unchanged.
        /// </summary>
        public void SetControl(string Ctrl)
        {
            if (Ctrl == "Neutral")
                Control = ControlType.ct_Neutral;
            if (Ctrl == "Computer")
                Control = ControlType.ct_Computer;
            if (Ctrl == "Disabled")
                Control = ControlType.ct_Disabled;
        }

        /// <summary>
        /// Each difficulty sets an InitialDelay: 7500 for Easy, 3000 for Normal and 0 for Hard. Any
        /// string, even an unknown one, still makes the player Computer-controlled with its AI
        /// enabled.
        /// </summary>
        public void SetDifficulty(string Diff)
        {
            if (Diff == "Easy")
            {
                Difficulty = ComputerDifficulty.cd_Easy;
                InitialDelay = 7500;
            }

            if (Diff == "Normal")
            {
                Difficulty = ComputerDifficulty.cd_Normal;
                InitialDelay = 3000;
            }

            if (Diff == "Hard")
            {
                Difficulty = ComputerDifficulty.cd_Hard;
                InitialDelay = 0;
            }

            SetControl("Computer");
            EnableThisAI = true;
        }

        /// <summary>
        /// Looks the tech up by name in ResearchTypes and returns the flag at the same index, which
        /// must be below the 32 slots of ResearchTechs. An unknown name returns false.
        /// </summary>
        public bool IsResearched(string Tech)
        {
            for (int i = 0; i < TypeCollections.ResearchTypes.Length; i++)
            {
                if (TypeCollections.ResearchTypes[i].Tech_Name == Tech)
                    return ResearchTechs[i];
            }
            return false;
        }

        /// <summary>
        /// Unlike IsResearched, this does not stop at the first match, so every tech with that name
        /// is set; unknown names change nothing.
        /// </summary>
        public void SetResearched(string Tech, bool Researched)
        {
            for (int i = 0; i < TypeCollections.ResearchTypes.Length; i++)
            {
                if (TypeCollections.ResearchTypes[i].Tech_Name == Tech)
                    ResearchTechs[i] = Researched;
            }
        }
    }
}
