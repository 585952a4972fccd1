/*
 * Keeps a list of stat replacements keyed by unit name and pushes them onto units. AddOverrider
 * stores an entry, turns its command card names into elements through GetCC, applies it to every
 * existing unit of that name and refreshes the command card tooltips. ApplyOverride is public, so
 * units made later can receive an entry too. GetOverrideProperty answers cost, supply and
 * production-time queries from the stored entries. InitOverriders must be called first, because it
 * creates the list that every other method reads.
 */
using System;
using System.Collections.Generic;
using Meridian___New_World.Engine.Elements;

namespace Meridian___New_World.Engine.Map
{
    /// <summary>
    /// One override entry. Cost, PowerReq and FoodReq are not copied onto units and are read only
    /// through GetOverrideProperty.
    /// </summary>
    public class Override_Properties
    {
        public string Unit_Name;
        public int HP, Armor, Cost, PowerReq, FoodReq, ProdTime, ViewRange, SupplyShardium, SupplyPower, SupplyFood, ShardiumStorage, MoveSpeed;
        public CommandCardElement[] CommandCard;
    }

    public class Overrider
    {
        Main aMain;
        List<Override_Properties> OverrideList;

        public void InitOverriders(Main OurMain)
        {
            OverrideList = new List<Override_Properties>();
            aMain = OurMain;
        }

        /// <summary>
        /// Applies every entry whose name matches, in list order, so a later duplicate wins for the
        /// plain fields. HP is replaced only while the unit's maximum still equals its type
        /// default, and current HP only if the unit is at that default full health. Example: with a
        /// default of 100 and an override of 150, a full unit becomes 150/150 and one at 60 becomes
        /// 60/150. A second override of 200 then leaves HP alone, because the maximum is no longer
        /// 100.
        /// </summary>
        public void ApplyOverride(string Unit_Name, Unit u)
        {
            foreach (Override_Properties Override in OverrideList)
            {
                if (Override.Unit_Name == Unit_Name)
                {
                    if (u.HP_Max == TypeCollections.UnitTypes[TypeCollections.GetUnitIDFromName(Unit_Name)].HP_Maximum)
                    {
                        u.HP_Max = Override.HP;

                        if (u.HP_Current == TypeCollections.UnitTypes[TypeCollections.GetUnitIDFromName(Unit_Name)].HP_Maximum)
                        {
                            u.HP_Current = Override.HP;
                            u.HP_Last = Override.HP;
                        }
                    }

                    u.Armor = Override.Armor;
                    u.ViewRange = Override.ViewRange;
                    u.SupplyShard = Override.SupplyShardium;
                    u.SupplyPowa = Override.SupplyPower;
                    u.SupplyFood = Override.SupplyFood;
                    u.StorageAmount = Override.ShardiumStorage;
                    u.ProduceTime = Override.ProdTime;

                    // The command card is replaced outright, so an empty override array leaves the
                    // unit with no elements.
                    u.CommandCard.Clear();
                    for (int i = 0; i < Override.CommandCard.Length; i++)
                    {
                        u.CommandCard.Add(Override.CommandCard[i]);                        
                    }
                }
            }
        }

        public bool IsOverriding(string Unit_Name)
        {
            foreach (Override_Properties Override in OverrideList)
            {
                if (Override.Unit_Name == Unit_Name) { return true; }
            }

            return false;
        }

        /// <summary>
        /// Returns the value from the first matching entry. It returns 0 when no entry matches or
        /// when the property is not one of the seven handled here.
        /// </summary>
        public int GetOverrideProperty(string Unit_Name, OverrideProp PropertyName)
        {
            foreach (Override_Properties Override in OverrideList)
            {
                if (Override.Unit_Name == Unit_Name)
                {
                    if (PropertyName == OverrideProp.SupplyShard) { return Override.SupplyShardium; }
                    if (PropertyName == OverrideProp.SupplyPowa) { return Override.SupplyPower; }
                    if (PropertyName == OverrideProp.SupplyFood) { return Override.SupplyFood; }
                    if (PropertyName == OverrideProp.ProduceTime) { return Override.ProdTime; }
                    if (PropertyName == OverrideProp.ShardCost) { return Override.Cost; }
                    if (PropertyName == OverrideProp.PowaCost) { return Override.PowerReq; }
                    if (PropertyName == OverrideProp.FoodCost) { return Override.FoodReq; }                    
                }
            }

            return 0;
        }

        /// <summary>
        /// Entries are appended without checking for an existing entry of the same name.
        /// </summary>
        public void AddOverrider(string Unit_Name, int aHP, int anArmor, int aCost, int aPower, int aFood, int ProdT, int View, int SShard, int SPowa, int SFood, int SStorage, int MoveSp, string[] CCard)
        {
            Override_Properties Override = new Override_Properties();
            Override.Unit_Name = Unit_Name;
            Override.HP = aHP;
            Override.Armor = anArmor;
            Override.Cost = aCost;
            Override.PowerReq = aPower;
            Override.FoodReq = aFood;
            Override.ProdTime = ProdT;
            Override.ViewRange = View;
            Override.SupplyShardium = SShard;
            Override.SupplyPower = SPowa;
            Override.SupplyFood = SFood;
            Override.ShardiumStorage = SStorage;
            Override.MoveSpeed = MoveSp;

            Override.CommandCard = new CommandCardElement[CCard.Length];

            for (int i = 0; i < CCard.Length; i++)
            {
                Override.CommandCard[i] = GetCC(CCard[i]);
            }

            OverrideList.Add(Override);

            // Null slots in the unit list are skipped.
            foreach (Unit u in aMain.Units)
            {
                if (u != null)
                {
                    if (u.UnitData.Unit_Name == Unit_Name)
                    {
                        ApplyOverride(Unit_Name, u);
                    }
                }
            }

            aMain.GUI.CCard.SetUnitToolTips();
        }

        /// <summary>
        /// Resolves a name by trying ability, research and unit names in that order, ignoring case,
        /// so a name valid in more than one group resolves to the first. The index is the name's
        /// position in Enum.GetNames, but that lookup is case-sensitive. A name that matches only
        /// with different case, or a numeric string that TryParse accepts, gets its type without a
        /// matching index. Unknown names yield a default element.
        /// </summary>
        public CommandCardElement GetCC(string ElementName)
        {
            bool rBool = false;

            if (ElementName == "[EMPTY SPACE]") { return (new CommandCardElement() { ElementType = CommandCardElementType.Empty }); }

            TypeCollections.Ability_ID ab;
            rBool = Enum.TryParse<TypeCollections.Ability_ID>(ElementName, true, out ab);
            if (rBool) //Add an Ability to a location
            {
                CommandCardElement FinalElement = new CommandCardElement();
                FinalElement.ElementType = CommandCardElementType.Ability;
                for (int i = 0; i < Enum.GetNames(typeof(TypeCollections.Ability_ID)).Length; i++)
                {
                    if (Enum.GetNames(typeof(TypeCollections.Ability_ID))[i] == ElementName) { FinalElement.ElementIndex = i; }
                }

                return FinalElement;
            }

            TypeCollections.Research_ID rs;
            rBool = Enum.TryParse<TypeCollections.Research_ID>(ElementName, true, out rs);
            if (rBool) //Add a Research to a location
            {
                CommandCardElement FinalElement = new CommandCardElement();
                FinalElement.ElementType = CommandCardElementType.Research;
                for (int i = 0; i < Enum.GetNames(typeof(TypeCollections.Research_ID)).Length; i++)
                {
                    if (Enum.GetNames(typeof(TypeCollections.Research_ID))[i] == ElementName) { FinalElement.ElementIndex = i; }
                }

                return FinalElement;
            }

            TypeCollections.Unit_ID un;
            rBool = Enum.TryParse<TypeCollections.Unit_ID>(ElementName, true, out un);
            if (rBool) //Add a Unit to a location
            {
                CommandCardElement FinalElement = new CommandCardElement();
                FinalElement.ElementType = CommandCardElementType.Unit;
                for (int i = 0; i < Enum.GetNames(typeof(TypeCollections.Unit_ID)).Length; i++)
                {
                    if (Enum.GetNames(typeof(TypeCollections.Unit_ID))[i] == ElementName) { FinalElement.ElementIndex = i; }
                }

                return FinalElement;
            }
            

            return new CommandCardElement();
        }

        /// <summary>
        /// Only empties the list; units already changed keep their overridden values.
        /// </summary>
        public void ClearOverriders()
        {
            OverrideList.Clear();
        }
    }
}
