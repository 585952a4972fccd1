/*
 * Holds a fixed table of 17 skill definitions. Each entry sets a name, a text lookup key, an
 * identifier, a level cap, an energy cost, a per-level bonus, an effect category and a base
 * amount. Some entries share an effect category: Damage, SplashDamage and Shield each appear
 * twice. Every nonzero PrereqID and SecondaryPrereqID is smaller than its own entry's position in
 * the array.
 */
namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// readonly only fixes the array reference. The Skill objects and the array slots themselves
    /// can still be changed at run time.
    /// </summary>
    public static class SkillList
    {
        /// <summary>
        /// SecondaryPrereqID is set only on Explosion and Shield; the other entries keep the
        /// field's default. Prerequisite values range from 0 to 11, and 0 is used by every entry
        /// with no other link. Inserting or reordering entries shifts their positions, but the
        /// PrereqID numbers stay as written, so any reading of them as positions would then point
        /// elsewhere. Identifiers are all distinct.
        /// </summary>
        public static readonly Skill[] SkillTypes = new Skill[]
        {
            new Skill(){ SkillName = "SingleRepair", TranslationID = "SingleRepair_Descript", Identifier = "SRep", MaxLevels = 1, EnergyCost = 30, LevelBonus = 0, SkillType = SType.Repair, DefaultAmount = 50, PrereqID = 0  },
            new Skill(){ SkillName = "AreaRepair", TranslationID = "AreaRepair_Descript", Identifier = "__TLV", MaxLevels = 4, EnergyCost = 45, LevelBonus = 10, SkillType = SType.Repair3x3Area, DefaultAmount = 25, PrereqID = 0  },
            new Skill(){ SkillName = "BoostFire", TranslationID = "BoostFire_Descript", Identifier = "__B", MaxLevels = 1, EnergyCost = 30, LevelBonus = 0, SkillType = SType.BoostFireRate, DefaultAmount = 50, PrereqID = 0  },
            new Skill(){ SkillName = "BoostConstruct", TranslationID = "BoostConstruct_Descript", Identifier = "__JC", MaxLevels = 2, EnergyCost = 70, LevelBonus = 25, SkillType = SType.BoostConstruct, DefaultAmount = 25, PrereqID = 0  },
            new Skill(){ SkillName = "BoostProduct", TranslationID = "BoostProduct_Descript", Identifier = "__JG", MaxLevels = 2, EnergyCost = 45, LevelBonus = 25, SkillType = SType.BoostProduct, DefaultAmount = 40, PrereqID = 3  },
            new Skill(){ SkillName = "Overload", TranslationID = "Overload_Descript", Identifier = "__JB", MaxLevels = 3, EnergyCost = 25, LevelBonus = 10, SkillType = SType.Damage, DefaultAmount = 20, PrereqID = 0  },
            new Skill(){ SkillName = "Spying", TranslationID = "Spying_Descript", Identifier = "__JS", MaxLevels = 1, EnergyCost = 15, LevelBonus = 0, SkillType = SType.Spying, DefaultAmount = 0, PrereqID = 0  },
            new Skill(){ SkillName = "ElectricStrike", TranslationID = "ElectricStrike_Descript", Identifier = "__JBx", MaxLevels = 3, EnergyCost = 35, LevelBonus = 12, SkillType = SType.Damage, DefaultAmount = 25, PrereqID = 5  },
            new Skill(){ SkillName = "Reveal", TranslationID = "Reveal_Descript", Identifier = "__JE", MaxLevels = 4, EnergyCost = 20, LevelBonus = 5, SkillType = SType.Reveal, DefaultAmount = 5, PrereqID = 6  },
            new Skill(){ SkillName = "Explosion", TranslationID = "Explosion_Descript", Identifier = "__JEx", MaxLevels = 3, EnergyCost = 65, LevelBonus = 25, SkillType = SType.SplashDamage, DefaultAmount = 20, PrereqID = 7, SecondaryPrereqID = 2 },
            new Skill(){ SkillName = "ExtraPower", TranslationID = "ExtraPower_Descript", Identifier = "__JP", MaxLevels = 2, EnergyCost = 40, LevelBonus = 1, SkillType = SType.ExtraPower, DefaultAmount = 1, PrereqID = 4,  },
            new Skill(){ SkillName = "Shield", TranslationID = "Shield_Descript", Identifier = "__JSx", MaxLevels = 2, EnergyCost = 40, LevelBonus = 10, SkillType = SType.Shield, DefaultAmount = 10, PrereqID = 8, SecondaryPrereqID = 1 },
            new Skill(){ SkillName = "Sacrifice", TranslationID = "Sacrifice_Descript", Identifier = "__JSS", MaxLevels = 3, EnergyCost = 65, LevelBonus = 25, SkillType = SType.SacrificeDamage, DefaultAmount = 25, PrereqID = 9  },
            new Skill(){ SkillName = "Conflagration", TranslationID = "Conflagration_Descript", Identifier = "__JF", MaxLevels = 5, EnergyCost = 75, LevelBonus = 5, SkillType = SType.SplashDamage, DefaultAmount = 20, PrereqID = 9  },
            new Skill(){ SkillName = "CreateShardium", TranslationID = "CreateShardium_Descript", Identifier = "__JCs", MaxLevels = 3, EnergyCost = 80, LevelBonus = 1, SkillType = SType.CreateShardium, DefaultAmount = 1, PrereqID = 10 },
            new Skill(){ SkillName = "IonShield", TranslationID = "IonShield_Descript", Identifier = "__JSxx", MaxLevels = 1, EnergyCost = 55, LevelBonus = 0, SkillType = SType.Shield, DefaultAmount = 0, PrereqID = 11 },
            new Skill(){ SkillName = "ArmyRepair", TranslationID = "ArmyRepair_Descript", Identifier = "__JR", MaxLevels = 5, EnergyCost = 65, LevelBonus = 10, SkillType = SType.Repair5x5Area, DefaultAmount = 60, PrereqID = 11 }
        };
    }
}
