/*
 * Checks the current match against fixed conditions and, for each one that holds, calls
 * aMain.GUI.Log.AddLogMessage with the localized "AchiUnlocked" string and a condition key.
 * CheckAchiCompletion tests state during play. CheckAchiCompletionOfWin tests end-of-match figures
 * such as mission time, units lost and shardium mined. Both read everything from the Main they are
 * given (map name, players, units, script events and in-game menu counters) and keep nothing
 * themselves, so a later call logs again every key whose condition still holds. The five
 * Player_GetAmountOf helpers scan aMain.Units for finished units that meet extra rules: a PosZ
 * band, a ready weapon, or a given first weapon.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine.Elements;

namespace Meridian___New_World.Engine.Map
{
    /// <summary>
    /// Maps are matched by substring tests on CurrentMapStripped. A shorter name therefore also
    /// matches longer names that contain it, which is why some checks below exclude a "b" variant
    /// explicitly.
    /// </summary>
    public static class AchievementChecker
    {
        /// <summary>
        /// Thrown by the Achi trigger action.
        /// </summary>
        public static void CheckAchiCompletion(Main aMain, bool IsSkirmish, bool IsCampaign)
        {
            if (aMain.CurrentMapStripped.Contains("TracesS22"))
            {
                // The two Traces checks are independent, so a player holding four Manticores and
                // two mines gets both Traces_1 and Traces_2 from the same call.
                if (aMain.Scripts.Player_GetAmountOfUnit("Manticore", aMain.CurrentPlayer) >= 4)
                {
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Traces_1");
                }
                if (aMain.Scripts.Player_GetAmountOfUnit("Shardium_Mine", aMain.CurrentPlayer) >= 2)
                {
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Traces_2");
                }
            }

            // Commander
            if (aMain.CommanderButton.Cmd_level >= 5)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl5"); }
            // The level thresholds are cumulative, not exclusive. At Cmd_level 20 the checks above
            // and here log Lvl5, Lvl10 and Lvl20, while Lvl30 and higher stay silent. No level
            // above 45 adds a further key.
            if (aMain.CommanderButton.Cmd_level >= 10)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl10"); }
            if (aMain.CommanderButton.Cmd_level >= 20)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl20"); }
            if (aMain.CommanderButton.Cmd_level >= 30)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl30"); }
            if (aMain.CommanderButton.Cmd_level >= 40)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl40"); }
            if (aMain.CommanderButton.Cmd_level >= 45)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl45"); }

            // Counts Vanguards through Scripts with no readiness test; the next check uses the
            // local helper because only it inspects FireDelay.
            if (aMain.Scripts.Player_GetAmountOfUnit("Vanguard", aMain.CurrentPlayer) >= 1)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Vanguard"); }
            // Needs at least one finished Vanguard of the current player whose FireDelay is zero
            // or below at the moment of the call.
            if (Player_GetAmountOfChargedVanguard(aMain, aMain.CurrentPlayer) >= 1)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "VanguardCharged"); }
            // Passes when any finished Heavy_Fighter of the current player has "Rail_Gun" in
            // weapon slot 0.
            if (Player_GetAmountOfHFighterWRail(aMain, aMain.CurrentPlayer) >= 1)
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "HFighterRail"); }

            // Skirmish-only checks. They read aMain.CurrentPlayer, except the difficulty block
            // further down, which inspects fixed player seats.
            if (IsSkirmish)
            {
                // Both parts must hold: the current player has at most one unit of any kind, and
                // MissionTime is 300 or less.
                if (aMain.Scripts.Player_GetAmountOfUnit("Any", aMain.CurrentPlayer) <= 1 && aMain.GUI.IGMenu.MissionTime <= 300f)
                {
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Traces_Skr_1");
                }
                if (aMain.Scripts.Player_GetAmountOfUnit("Heavy_Chimera", aMain.CurrentPlayer) >= 6)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Heavy_Chimera_Amount"); }

                // The three checks inside run only while MissionTime is 600 or less; at 601 none
                // of them can fire.
                if (aMain.GUI.IGMenu.MissionTime <= 600f)
                {
                    // This check and the Expander check below both count mines. Four mines at
                    // MissionTime 500 logs both Aggressive and Expander, while four mines at 700
                    // logs only Expander.
                    if (aMain.Scripts.Player_GetAmountOfUnit("Shardium_Mine", aMain.CurrentPlayer) >= 2)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Aggressive"); }
                    // Reads the Shardium value held at the moment of the call, not a running
                    // total, so spending below 1200 before the call loses this key.
                    if (aMain.Players[aMain.CurrentPlayer].Shardium >= 1200)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Economy"); }
                    if (Player_GetAmountOfChimeraWCharger(aMain, aMain.CurrentPlayer) >= 5)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "ChargeChimera"); }
                }
                if (aMain.Scripts.Player_GetAmountOfUnit("Shardium_Mine", aMain.CurrentPlayer) >= 4)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Expander"); }
                // Both values must be exactly 60. A player at 59 of 60, or at 60 of 70, does not
                // qualify.
                if (aMain.Players[aMain.CurrentPlayer].UsedFood == 60 && aMain.Players[aMain.CurrentPlayer].MaxFood == 60)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "MaxOut"); }

                // Now difficulty-related!
                if (aMain.CurrentMapStripped.Contains("(2)Cliffhanger"))
                {
                    // Each map block tests two fixed seats, always among indices 1 to 4. A seat
                    // qualifies only if it is computer-controlled, set to hard, and has at most
                    // one unit of any kind left.
                    if (aMain.Players[1].Control == ControlType.ct_Computer &&
                        aMain.Players[1].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 1) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Cliffhanger_H"); }

                    // The two seat checks are separate ifs, so if both seats qualify the same key
                    // is passed to AddLogMessage twice in one call.
                    if (aMain.Players[2].Control == ControlType.ct_Computer &&
                        aMain.Players[2].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 2) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Cliffhanger_H"); }
                }

                // Cornered tests seats 1 and 3 instead of 1 and 2.
                if (aMain.CurrentMapStripped.Contains("(2)Cornered"))
                {
                    if (aMain.Players[1].Control == ControlType.ct_Computer &&
                        aMain.Players[1].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 1) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Cornered_H"); }

                    if (aMain.Players[3].Control == ControlType.ct_Computer &&
                        aMain.Players[3].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 3) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Cornered_H"); }
                }

                // New World tests seats 1 and 4.
                if (aMain.CurrentMapStripped.Contains("(2)New World"))
                {
                    if (aMain.Players[1].Control == ControlType.ct_Computer &&
                        aMain.Players[1].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 1) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "NewWorld_H"); }

                    if (aMain.Players[4].Control == ControlType.ct_Computer &&
                        aMain.Players[4].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 4) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "NewWorld_H"); }
                }

                // Blockade tests seat 3 first and then seat 2; the order only changes which call
                // comes first when both qualify.
                if (aMain.CurrentMapStripped.Contains("(2)Blockade"))
                {
                    if (aMain.Players[3].Control == ControlType.ct_Computer &&
                        aMain.Players[3].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 3) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Blockade_H"); }

                    if (aMain.Players[2].Control == ControlType.ct_Computer &&
                        aMain.Players[2].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 2) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Blockade_H"); }
                }

                // Conflict uses seats 1 and 2, the same pair as Cliffhanger.
                if (aMain.CurrentMapStripped.Contains("(2)Conflict"))
                {
                    if (aMain.Players[1].Control == ControlType.ct_Computer &&
                        aMain.Players[1].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 1) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Conflict_H"); }

                    if (aMain.Players[2].Control == ControlType.ct_Computer &&
                        aMain.Players[2].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 2) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Conflict_H"); }
                }

                // Breeze tests seats 3 and 4.
                if (aMain.CurrentMapStripped.Contains("(2)Breeze"))
                {
                    if (aMain.Players[3].Control == ControlType.ct_Computer &&
                        aMain.Players[3].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 3) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Breeze_H"); }

                    if (aMain.Players[4].Control == ControlType.ct_Computer &&
                        aMain.Players[4].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 4) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Breeze_H"); }
                }

                // Battlefield tests seats 2 and 4.
                if (aMain.CurrentMapStripped.Contains("(2)Battlefield"))
                {
                    if (aMain.Players[2].Control == ControlType.ct_Computer &&
                        aMain.Players[2].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 2) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Battlefield_H"); }

                    if (aMain.Players[4].Control == ControlType.ct_Computer &&
                        aMain.Players[4].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 4) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Battlefield_H"); }
                }

                // Forests tests seats 3 and 4, the same pair as Breeze.
                if (aMain.CurrentMapStripped.Contains("(2)Forests"))
                {
                    if (aMain.Players[3].Control == ControlType.ct_Computer &&
                        aMain.Players[3].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 3) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Forests_H"); }

                    if (aMain.Players[4].Control == ControlType.ct_Computer &&
                        aMain.Players[4].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 4) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Forests_H"); }
                }

                // Frozen Duel tests seats 1 and 2.
                if (aMain.CurrentMapStripped.Contains("(2)Frozen Duel"))
                {
                    if (aMain.Players[1].Control == ControlType.ct_Computer &&
                        aMain.Players[1].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 1) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Frozen_H"); }

                    if (aMain.Players[2].Control == ControlType.ct_Computer &&
                        aMain.Players[2].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 2) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Frozen_H"); }
                }

                // Desert Warfare tests seat 3 and then seat 2, like Blockade.
                if (aMain.CurrentMapStripped.Contains("(2)Desert Warfare"))
                {
                    if (aMain.Players[3].Control == ControlType.ct_Computer &&
                        aMain.Players[3].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 3) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Desert_H"); }

                    if (aMain.Players[2].Control == ControlType.ct_Computer &&
                        aMain.Players[2].Difficulty == ComputerDifficulty.cd_Hard &&
                        aMain.Scripts.Player_GetAmountOfUnit("Any", 2) <= 1)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Desert_H"); }

                }
            }

            // Campaign checks. Most counts here use fixed player IDs (1 for the player's side, 2
            // or 3 for opponents) rather than CurrentPlayer; the mine, research and food checks
            // are the exceptions.
            if (IsCampaign)
            {
                #region Dropship

                if (aMain.CurrentMapStripped.Contains("Dropship"))
                {
                    // The && order matters: CurrentConvIDs is indexed with Conv.CurrentID only
                    // after event 950 is done and a conversation is on. Moving the lookup first
                    // would index it even when no conversation is running.
                    if (aMain.Scripts.Event_Done(950) && aMain.GUI.Conv.IsConversationOn())
                    {
                        // Any one of the three substrings in the current conversation ID gives
                        // Log1.
                        if (aMain.CurrentConvIDs[aMain.GUI.Conv.CurrentID].Contains("Jenny_GivenThough") ||
                            aMain.CurrentConvIDs[aMain.GUI.Conv.CurrentID].Contains("Jenny_SaidNonsense") ||
                            aMain.CurrentConvIDs[aMain.GUI.Conv.CurrentID].Contains("Jenny_DidNotSay"))
                        { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Log1"); }
                    }
                    // Repeats the same guard as above inline, so the short-circuit still protects
                    // the CurrentConvIDs lookup.
                    if (aMain.Scripts.Event_Done(950) &&
                        aMain.GUI.Conv.IsConversationOn() &&
                        aMain.CurrentConvIDs[aMain.GUI.Conv.CurrentID].Contains("Jenny_VisitedCole"))
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Log2"); }

                    // Needs events 1004 and 829 both done; the order in which they finished does
                    // not matter.
                    if (aMain.Scripts.Event_Done(1004) && aMain.Scripts.Event_Done(829))
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Elevator"); }

                    // All nine events, 925 through 933, must be done. A single missing one blocks
                    // SimulCompl.
                    if (aMain.Scripts.Event_Done(925) && aMain.Scripts.Event_Done(926) && aMain.Scripts.Event_Done(927) &&
                        aMain.Scripts.Event_Done(928) && aMain.Scripts.Event_Done(929) && aMain.Scripts.Event_Done(930) &&
                        aMain.Scripts.Event_Done(931) && aMain.Scripts.Event_Done(932) && aMain.Scripts.Event_Done(933))
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "SimulCompl"); }
                }

                #endregion

                #region Campaign2

                if (aMain.CurrentMapStripped.Contains("Campaign2"))
                {
                    // Event 2 must be done while event 3 is not, so this can only fire in the
                    // window between them.
                    if (!aMain.Scripts.Event_Done(3) && aMain.Scripts.Event_Done(2))
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Meet"); }

                    
                    // The turret counts use equality. Player 1 needs exactly 6 vehicle turrets and
                    // 3 infantry turrets, so 7 vehicle turrets fails.
                    if (!aMain.Scripts.Event_Done(49) && aMain.Scripts.Event_Done(48) &&
                        aMain.Scripts.Player_GetAmountOfUnit("A_Vehicle_Turret", 1) == 6 &&
                        aMain.Scripts.Player_GetAmountOfUnit("A_Infantry_Turret", 1) == 3)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Hero"); }
                }

                #endregion

                // Contains("Campaign3") also matches "Campaign3b", hence the exclusion. Player 2
                // must have no Turret_Center left, and player 1 must have exactly 8 units of any
                // kind.
                if (aMain.CurrentMapStripped.Contains("Campaign3") && !aMain.CurrentMapStripped.Contains("Campaign3b") &&
                    aMain.Scripts.Player_GetAmountOfUnit("Turret_Center", 2) == 0 && aMain.Scripts.Player_GetAmountOfUnit("Any", 1) == 8)
                {
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Flawless"); 
                }

                #region Campaign4

                // Excludes "Campaign4b", which matches "Campaign4" by substring but has its own
                // block below.
                if (aMain.CurrentMapStripped.Contains("Campaign4") && !aMain.CurrentMapStripped.Contains("Campaign4b"))
                {
                    // Event 21 is shared by all three choices, and events 57, 58 and 59 are tested
                    // separately. If more than one of them is done, several choice keys are logged
                    // in the same call.
                    if (aMain.Scripts.Event_Done(21) && aMain.Scripts.Event_Done(57))   // Tank Core
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "TC_Choice"); }
                    if (aMain.Scripts.Event_Done(21) && aMain.Scripts.Event_Done(58))   // Air
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Air_Choice"); }
                    if (aMain.Scripts.Event_Done(21) && aMain.Scripts.Event_Done(59))   // Ground
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Grnd_Choice"); }
                }
                if (aMain.CurrentMapStripped.Contains("Campaign4b"))
                {
                    // Sums both turret types for player 1. For example, 4 vehicle and 2 infantry
                    // turrets give 6 and pass, but only while event 52 is done and event 53 is
                    // not.
                    if (aMain.Scripts.Event_Done(52) && !aMain.Scripts.Event_Done(53) &&
                        aMain.Scripts.Player_GetAmountOfUnit("A_Vehicle_Turret", 1) + aMain.Scripts.Player_GetAmountOfUnit("A_Infantry_Turret", 1) >= 6)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "TurretBuilder"); }

                    // Counts player 1's finished turrets of each type whose PosZ is below 52,
                    // using the "above" helper's band. Turrets outside that band are left out of
                    // Total.
                    int Temp1 = Player_GetAmountOfUnitsAbove(aMain, "A_Vehicle_Turret", 1, 52);
                    int Temp2 = Player_GetAmountOfUnitsAbove(aMain, "A_Infantry_Turret", 1, 52);
                    int Temp3 = Player_GetAmountOfUnitsAbove(aMain, "A_Air_Turret", 1, 52);
                    int Total = Temp1 + Temp2 + Temp3;

                    // Total must be exactly 8, so nine turrets in the band fail. Event 74 must be
                    // done and event 75 not.
                    if (aMain.Scripts.Event_Done(74) && !aMain.Scripts.Event_Done(75) && Total == 8)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "TurretDefender"); }
                }

                #endregion

                #region Campaign5

                if (aMain.CurrentMapStripped.Contains("Campaign5"))
                {
                    // Passes while event 9 is not done and player 3 has no finished non-neutral
                    // unit with PosZ greater than 58.
                    if (!aMain.Scripts.Event_Done(9) && Player_GetAmountOfUnitsBelow(aMain, "Any", 3, 58) == 0)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "LabyrinthCleaner"); }

                    // Unlike the other campaign counts, this one uses CurrentPlayer; three or more
                    // mines suffice.
                    if (aMain.Scripts.Player_GetAmountOfUnit("Shardium_Mine", aMain.CurrentPlayer) >= 3)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "LabyrinthExpand"); }
                }

                #endregion

                // All four research entries must be done for the current player; missing any one
                // blocks AirbaseScience.
                if (aMain.CurrentMapStripped.Contains("Campaign6") &&
                    aMain.Players[aMain.CurrentPlayer].IsResearched("Auto_Cannon") &&
                    aMain.Players[aMain.CurrentPlayer].IsResearched("Ion_Cannon") &&
                    aMain.Players[aMain.CurrentPlayer].IsResearched("Sniper_Laser") &&
                    aMain.Players[aMain.CurrentPlayer].IsResearched("Rocket_Launcher"))
                {
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "AirbaseScience");
                }

                #region Campaign9

                if (aMain.CurrentMapStripped.Contains("Campaign9"))
                {
                    // Fires whenever script flag 0 is false at the time of the call.
                    if (aMain.Scripts.EventBool[0] == false)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Complex"); }
                    // Needs flag 83 set, flag 84 not set, and no units lost in the mission so far.
                    if (aMain.Scripts.EventBool[83] == true && aMain.Scripts.EventBool[84] == false && aMain.GUI.IGMenu.UnitsLost == 0)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "TrueSurvivor"); }
                }

                #endregion

                // Needs script flag 12 false and at least one Heavy_Chimera still owned by player
                // 1.
                if (aMain.CurrentMapStripped.Contains("Campaign10") && aMain.Scripts.EventBool[12] == false && aMain.Scripts.Player_GetAmountOfUnit("Heavy_Chimera", 1) > 0)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Escapist"); }

                if (aMain.CurrentMapStripped.Contains("Campaign11"))
                {
                    // Player 1 must own at least one Heavy_Factory and one Landing_Pad at the same
                    // time.
                    if (aMain.Scripts.Player_GetAmountOfUnit("Heavy_Factory", 1) > 0 &&
                        aMain.Scripts.Player_GetAmountOfUnit("Landing_Pad", 1) > 0)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "DaOP_HFactLPad"); }
                    // Needs exactly 30 used and 30 max food, the same exact-match rule as the
                    // skirmish MaxOut check.
                    if (aMain.Players[aMain.CurrentPlayer].UsedFood == 30 && aMain.Players[aMain.CurrentPlayer].MaxFood == 30)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "DaOP_MaxFood"); }
                    // Nine or more Heavy_Fighters owned by player 1.
                    if (aMain.Scripts.Player_GetAmountOfUnit("Heavy_Fighter", 1) >= 9)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "DaOP_HFighters"); }
                }

                #region Campaign12

                if (aMain.CurrentMapStripped.Contains("Campaign12b"))   // Good units for bosses
                {
                    // Script number variable 0 must be exactly 12; 11 or 13 fails.
                    if (aMain.Scripts.Event_GetNumVar(0) == 12)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "GoodDecisions"); }
                    // Script flag 22 must be set with no units lost.
                    if (aMain.Scripts.EventBool[22] && aMain.GUI.IGMenu.UnitsLost == 0)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "MasterTact"); }
                }

                #endregion

                if (aMain.CurrentMapStripped.Contains("Campaign13"))
                {
                    // Needs script flag 9 set and at least one Jenny_Reed_Trooper left for player
                    // 1.
                    if (aMain.Scripts.EventBool[9] && aMain.Scripts.Player_GetAmountOfUnit("Jenny_Reed_Trooper", 1) > 0)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "JennySurvive"); }
                }
            }
        }

        /// <summary>
        /// Counts units in aMain.Units that belong to PlayerID, are fully built (CompletionPercent
        /// 100) and have PosZ strictly less than AboveWhat, so "above" here means a smaller PosZ.
        /// With AboveWhat 52, a unit at PosZ 40 counts and units at 52 or 60 do not. Null slots are
        /// skipped, and no match returns 0.
        /// </summary>
        public static int Player_GetAmountOfUnitsAbove(Main OurMain, string UnitStr, int PlayerID, int AboveWhat)
        {
            int Amount = 0;
            // For a named type, Unit_Name must match exactly and no Behavior filter applies, so
            // neutral units with that name are counted too.
            if (UnitStr != "Any")
            {
                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    if (OurMain.Units[i] != null && OurMain.Units[i].PosZ < AboveWhat &&
                        OurMain.Units[i].UnitData.Unit_Name == UnitStr && OurMain.Units[i].Player == PlayerID &&
                        OurMain.Units[i].CompletionPercent == 100)
                    { Amount++; }
                }
            }
            // "Any" counts every non-neutral unit type. The two branches test opposite conditions,
            // so exactly one loop runs.
            if (UnitStr == "Any")
            {
                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral &&
                        OurMain.Units[i].PosZ < AboveWhat && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].CompletionPercent == 100)
                    { Amount++; }
                }
            }
            return Amount;
        }

        /// <summary>
        /// Counts PlayerID's finished units whose identifier is Vanguard and whose FireDelay is
        /// zero or below. A Vanguard with FireDelay 0.5 is not counted.
        /// </summary>
        public static int Player_GetAmountOfChargedVanguard(Main OurMain, int PlayerID)
        {
            int Amount = 0;
            for (int i = 0; i < OurMain.Units.Length; i++)
            {
                if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard
                    && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].CompletionPercent == 100 && OurMain.Units[i].FireDelay <= 0)
                { Amount++; }
            }
            return Amount;
        }

        /// <summary>
        /// Counts PlayerID's finished Chimeras whose weapon slot 0 is named "Charger_Cannon". The
        /// null and length tests come before the [0] index, and &amp;&amp; stops evaluation at the
        /// first false test. A charger in any other slot does not count.
        /// </summary>
        public static int Player_GetAmountOfChimeraWCharger(Main OurMain, int PlayerID)
        {
            int Amount = 0;
            for (int i = 0; i < OurMain.Units.Length; i++)
            {
                if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Chimera
                    && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].CompletionPercent == 100
                    && OurMain.Units[i].Weapons != null && OurMain.Units[i].Weapons.Length > 0 && OurMain.Units[i].Weapons[0] != null
                    && OurMain.Units[i].Weapons[0].WeaponName == "Charger_Cannon")
                { Amount++; }
            }
            return Amount;
        }

        /// <summary>
        /// Same pattern as the Chimera counter, but for Heavy_Fighter units with "Rail_Gun" in
        /// weapon slot 0.
        /// </summary>
        public static int Player_GetAmountOfHFighterWRail(Main OurMain, int PlayerID)
        {
            int Amount = 0;
            for (int i = 0; i < OurMain.Units.Length; i++)
            {
                if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Fighter
                    && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].CompletionPercent == 100 &&
                    OurMain.Units[i].Weapons != null && OurMain.Units[i].Weapons.Length > 0 && OurMain.Units[i].Weapons[0] != null &&
                    OurMain.Units[i].Weapons[0].WeaponName == "Rail_Gun")
                { Amount++; }
            }
            return Amount;
        }

        /// <summary>
        /// Mirror of the "above" counter: PosZ must be strictly greater than BelowWhat. With
        /// BelowWhat 58, a unit at 58 is not counted and one at 59 is. The named and "Any" filters
        /// follow the same rules.
        /// </summary>
        public static int Player_GetAmountOfUnitsBelow(Main OurMain, string UnitStr, int PlayerID, int BelowWhat)
        {
            int Amount = 0;
            if (UnitStr != "Any")
            {
                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    if (OurMain.Units[i] != null && OurMain.Units[i].PosZ > BelowWhat &&
                        OurMain.Units[i].UnitData.Unit_Name == UnitStr && OurMain.Units[i].Player == PlayerID &&
                        OurMain.Units[i].CompletionPercent == 100)
                    { Amount++; }
                }
            }
            if (UnitStr == "Any")
            {
                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral &&
                        OurMain.Units[i].PosZ > BelowWhat && OurMain.Units[i].Player == PlayerID && OurMain.Units[i].CompletionPercent == 100)
                    { Amount++; }
                }
            }
            return Amount;
        }

        #region Special ones that depend on the game win. Condition checking!

        /// <summary>
        /// Thrown by achievement Evaluation for Victorious players.
        /// </summary>
        public static void CheckAchiCompletionOfWin(Main aMain, bool IsSkirmish, bool IsCampaign)
        {
            #region Global

            // Traces of the Past
            if (aMain.CurrentMapStripped.Contains("TracesS22") && aMain.GUI.IGMenu.MissionTime < (15f * 60f))
            { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Traces_0"); }

            #endregion

            #region Skirmish

            // Skirmish checks evaluated at a win; they use CurrentPlayer and the in-game menu
            // totals.
            if (IsSkirmish)
            {
                int TotalEnemies = 0;
                // Only seats 0 to 4 are inspected, and any seat under computer or remote control
                // counts, whatever its team.
                for (int i = 0; i < 5; i++)
                {
                    if (aMain.Players[i] != null)
                    {
                        if (aMain.Players[i].Control == ControlType.ct_Computer || aMain.Players[i].Control == ControlType.ct_Remote)
                        { TotalEnemies++; }
                    }
                }

                // Needs exactly two such seats and MissionTime under 600 (10 × 60). With three
                // opponents, or at 600 or later, Rush cannot fire.
                if (TotalEnemies == 2 && aMain.GUI.IGMenu.MissionTime < (10f * 60))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // Fires when any seat among 0 to 4 is a hard computer.
                        if (aMain.Players[i] != null && aMain.Players[i].Control == ControlType.ct_Computer &&
                            aMain.Players[i].Difficulty == ComputerDifficulty.cd_Hard)
                        {
                            aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Rush");
                            // Stops after the first hard computer found, so Rush is logged once
                            // even if both opponents are hard.
                            break;
                        }
                    }
                }

                // Compares the count returned by Player_GetAmountOfUnitExcludeBld for "Any" with
                // the Manticore count plus 4. With 6 Manticores, the first count must be 10 or
                // less.
                if (aMain.Scripts.Player_GetAmountOfUnitExcludeBld("Any", aMain.CurrentPlayer) <= aMain.Scripts.Player_GetAmountOfUnit("Manticore", aMain.CurrentPlayer) + 4)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Traces_Skr_0"); }

                // The shardium tiers are cumulative: 25000 mined logs 20kShardium only, and 30000
                // logs both keys.
                if (aMain.GUI.IGMenu.ShardiumMined >= 20000)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "20kShardium"); }
                if (aMain.GUI.IGMenu.ShardiumMined >= 30000)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "30kShardium"); }
                // Zero losses satisfies this check and the Perfect check, so both keys are logged.
                if(aMain.GUI.IGMenu.UnitsLost <= 10)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "10Lost"); }
                if(aMain.GUI.IGMenu.UnitsLost == 0)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Perfect"); }
                
                // The current player needs at least one Landing_Pad and at least one Heavy_Factory
                // at the win.
                if (aMain.Scripts.Player_GetAmountOfUnit("Landing_Pad", aMain.CurrentPlayer) >= 1 &&
                    aMain.Scripts.Player_GetAmountOfUnit("Heavy_Factory", aMain.CurrentPlayer) >= 1)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Both"); }

                // Strictly over 3600 (60 × 60); a MissionTime of exactly 3600 does not count.
                if (aMain.GUI.IGMenu.MissionTime > (60f * 60f))
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "LongMatch"); }
                
                // Both production tiers can fire together; 50 produced logs Produce and
                // MassProduce.
                if (aMain.GUI.IGMenu.UnitsProduced >= 25)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Produce"); }
                if (aMain.GUI.IGMenu.UnitsProduced >= 50)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "MassProduce"); }
            }

            #endregion

            #region Campaign

            // Campaign checks evaluated at a win; several of them depend only on the map name and
            // one counter.
            if (IsCampaign)
            {
                #region Challenges

                // The limit is 15 × 60 = 900, strict.
                if (aMain.CurrentMapStripped.Contains("Campaign2") && aMain.GUI.IGMenu.MissionTime < (15f * 60f))
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Lvl2_Fast"); }

                // MissionTime must be strictly under 80.
                if (aMain.CurrentMapStripped.Contains("ChallengeC1") && aMain.GUI.IGMenu.MissionTime < 80f)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "ChimeraFast"); }

                // The integer 35 is converted to the type of MissionTime, and the test is strict,
                // so 35 itself fails.
                if (aMain.CurrentMapStripped.Contains("ChallengeS0") && aMain.GUI.IGMenu.MissionTime < 35)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "ScoutFast"); }

                if (aMain.CurrentMapStripped.Contains("ChallengeS1") && aMain.GUI.IGMenu.UnitsLost == 0)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "ScoutProtector"); }

                if (aMain.CurrentMapStripped.Contains("ChallengeC2") && aMain.GUI.IGMenu.UnitsLost == 0)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "ChimeraSaver"); }

                // Player 1 must have exactly 8 Troopers at the win; losing one, or having a ninth,
                // fails.
                if (aMain.CurrentMapStripped.Contains("ChallengeT0") && aMain.Scripts.Player_GetAmountOfUnit("Trooper", 1) == 8)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "EightSurvive"); }

                #endregion

                // Player 3 must have no units of any kind left.
                if (aMain.CurrentMapStripped.Contains("Campaign3b") && aMain.Scripts.Player_GetAmountOfUnit("Any", 3) == 0)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "KillAll"); }

                // Needs event 85 done by the time of the win.
                if (aMain.CurrentMapStripped.Contains("Campaign4b") && aMain.Scripts.Event_Done(85))
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "DecideFight"); }

                // Up to 10 losses inclusive.
                if (aMain.CurrentMapStripped.Contains("Campaign5") && aMain.GUI.IGMenu.UnitsLost <= 10)
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "LabyrinthSaver"); }

                #region Campaign6

                if (aMain.CurrentMapStripped.Contains("Campaign6"))
                {
                    // Logs AirbaseMissions when script flag 70 is false at the win.
                    if (aMain.Scripts.EventBool[70] == false) {
                        aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "AirbaseMissions"); }

                    // Up to 5 losses inclusive.
                    if (aMain.GUI.IGMenu.UnitsLost <= 5)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "AirbaseTactician"); }
                }

                #endregion

                // Inclusive limit of 30 × 60 = 1800.
                if (aMain.CurrentMapStripped.Contains("Campaign7") && aMain.GUI.IGMenu.MissionTime <= (30f * 60f))
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "FastStorages"); }

                #region Campaign8

                if (aMain.CurrentMapStripped.Contains("Campaign8"))
                {
                    // Up to 20 losses inclusive.
                    if (aMain.GUI.IGMenu.UnitsLost <= 20)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Strategist"); }

                    // Player 1 needs at least three mines at the win.
                    if (aMain.Scripts.Player_GetAmountOfUnit("Shardium_Mine", 1) >= 3)
                    { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "TwoExpand"); }
                }

                #endregion

                if (aMain.CurrentMapStripped.Contains("Campaign9"))
                {
                    // Logged on every Campaign9 win, with no further condition.
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "Catherine");
                }

                // Inclusive limit of 20 × 60 = 1200.
                if (aMain.CurrentMapStripped.Contains("Campaign10") && aMain.GUI.IGMenu.MissionTime <= (20f * 60f))
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "EscapeFast"); }

                // Strictly under 60 × 60 = 3600, unlike the inclusive limits for Campaign7 and
                // Campaign10.
                if (aMain.CurrentMapStripped.Contains("Campaign11") && aMain.GUI.IGMenu.MissionTime < (60f * 60f))
                { aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("AchiUnlocked"), "DaOP_Fast"); }
            }

            #endregion
        }

        #endregion
    }
}
