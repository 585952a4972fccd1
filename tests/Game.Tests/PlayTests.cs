using System;
using System.Collections.Generic;
using System.Linq;
using Meridian___New_World;
using Meridian___New_World.Engine.Elements;
using Microsoft.Xna.Framework;
using Xunit;
using static Meridian___New_World.Engine.Elements.TypeCollections;

namespace Game.Tests
{
    public partial class SkirmishTests
    {
        static Unit[] OwnAll(Main g, Unit_ID id) => g.Units.Where(u => u != null && u.Player == g.CurrentPlayer && u.UnitData.Unit_Identifier == id).ToArray();

        static Point Tile(Main g, int x, int z) => OnScreen(g, new Vector3(x * 64, g.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(x, z), z * 64));

        // A button of the selected unit's command card, once it shows: the panel centres its
        // 40 px buttons, 2 px apart, on the bottom edge, leaving out researches that wait for another.
        static Point? Card(Main g, Unit u, CommandCardElementType type, int index)
        {
            Func<CommandCardElement, bool> shown = c => c.ElementType != CommandCardElementType.Research || ResearchTypes[c.ElementIndex - 100].Requires < 0;
            int i = u.CommandCard.TakeWhile(c => c.ElementType != type || c.ElementIndex != index).Count(shown), n = u.CommandCard.Count(shown);
            return g.GUI.SelID == u.uID ? new Point(g.GraphicsDevice.Viewport.Width / 2 - n * 21 + i * 42 + 20, g.GraphicsDevice.Viewport.Height - 26) : null;
        }

        // From the command card, as a player does: the barracks trains a trooper, a miner places a
        // power plant and builds it, a lab (given as a map script gives one) researches Scout_Sight;
        // the other miner, right-clicked onto the Shardium, brings loads to the mine (30 each, more
        // than the mine's own 1 in 4 s); meanwhile the computer players train units of their own.
        [Fact]
        public void CommandCardTrainsBuildsAndResearchesWhileMinersGatherAndTheComputerPlays()
        {
            Unit barracks = null, lab = null, miner = null, gatherer = null;
            int computer = int.MaxValue;
            bool trained = false, built = false, researched = false, gathered = false, acted = false;
            PlaySkirmish(g =>
            {
                trained |= OwnAll(g, Unit_ID.Trooper).Length > 1;
                built |= OwnAll(g, Unit_ID.Power_Plant).Count(p => p.CompletionPercent == 100) == 3;
                researched |= g.Players[g.CurrentPlayer].IsResearched("Scout_Sight");
                gathered |= g.GUI.IGMenu.ShardiumMined >= 30;
                acted |= g.Units.Count(u => u != null && u.Player != g.CurrentPlayer) > computer;
                return trained && built && researched && gathered && acted;
            }, (g =>
            {
                if (!g.InGame)
                    return null;
                barracks = OwnAll(g, Unit_ID.Infantry_Barracks)[0];
                (miner, gatherer) = (OwnAll(g, Unit_ID.Chimera)[0], OwnAll(g, Unit_ID.Chimera)[1]);
                g.Scripts.Player_CreateUnitAtTile("Power_Plant", g.CurrentPlayer, 14, 58);
                g.Scripts.Player_CreateUnitAtTile("Lab", g.CurrentPlayer, 14, 70);
                lab = OwnAll(g, Unit_ID.Lab)[0];
                computer = g.Units.Count(u => u != null && u.Player != g.CurrentPlayer);
                return Tile(g, barracks.PosX, barracks.PosZ);
            }, 1),
                (g => Card(g, barracks, CommandCardElementType.Unit, (int)Unit_ID.Trooper), 1),
                (g => new Point(640, 400), 1),
                (g => Tile(g, miner.PosX, miner.PosZ), 1),
                (g => Card(g, miner, CommandCardElementType.Unit, (int)Unit_ID.Power_Plant), 1),
                (g => Tile(g, 20, 72), 1),
                (g => Tile(g, lab.PosX, lab.PosZ), 1),
                (g => Card(g, lab, CommandCardElementType.Research, (int)Research_ID.Scout_Sight), 1),
                (g => new Point(640, 400), 1),
                (g => Tile(g, gatherer.PosX, gatherer.PosZ), 1),
                (g => Tile(g, 27, 64), 3));
            Assert.Equal((true, true, true, true, true), (trained, built, researched, gathered, acted));
        }

        // The rules production rests on, in one game: the supplies are the units' sums (the
        // start's power plant gives 10 power, its mine 500 storage and 15 food; the mine uses 5
        // power, the barracks 3, the trooper and the two miners a food each); a queued trooper
        // waits while the food is used up, then while Shardium is short of its cost of 65, which
        // is taken once it starts; a lab beyond the power unpowers the player and production
        // stops, another power plant powers it again.
        [Fact]
        public void ProductionWaitsForFoodShardiumAndPowerAndTakesItsCost()
        {
            int f = 0, percent = 0;
            var failed = new List<string>();
            Action<bool, string> check = (ok, rule) => { if (!ok) failed.Add(rule); };
            Assert.True(PlaySkirmish(g =>
            {
                Player P = g.Players[g.CurrentPlayer];
                Unit b = OwnAll(g, Unit_ID.Infantry_Barracks)[0];
                switch (++f)
                {
                    case 2:
                        check((P.MaxShardiumStorage, P.MaxPower, P.UsedPower, P.MaxFood, P.UsedFood) == (500, 10, 8, 15, 3), "supplies");
                        for (int x = 8; x < 20; x++)
                            g.Scripts.Player_CreateUnitAtTile("Trooper", g.CurrentPlayer, x, 80);
                        break;
                    case 5:
                        int gun = Array.FindIndex(WeaponTypes, w => w.WeaponName == "HandGun");
                        b.AddProductionItemToQueue((int)Unit_ID.Trooper, new[] { gun, gun });
                        break;
                    case 60:
                        check(P.UsedFood == 15 && b.ProducingID == -1, "food");
                        OwnAll(g, Unit_ID.Trooper)[0].HP_Current = 0;
                        P.Shardium = 60;
                        break;
                    case 120:
                        check(b.ProducingID == -1 && P.Shardium >= 60, "shardium");
                        P.Shardium = 200;
                        break;
                    case 125:
                        check(b.ProducingID == (int)Unit_ID.Trooper && P.Shardium == 135, "cost");
                        g.Scripts.Player_CreateUnitAtTile("Lab", g.CurrentPlayer, 14, 70);
                        break;
                    case 130:
                        check(g.modelEffects.PlayerUnpowered[g.CurrentPlayer], "unpowered");
                        percent = b.ProductionPercent;
                        break;
                    case 190:
                        check(b.ProductionPercent == percent, "stopped");
                        g.Scripts.Player_CreateUnitAtTile("Power_Plant", g.CurrentPlayer, 14, 58);
                        break;
                    case 195:
                        check(!g.modelEffects.PlayerUnpowered[g.CurrentPlayer], "powered");
                        return true;
                }
                return false;
            }));
            Assert.Empty(failed);
        }
    }
}
