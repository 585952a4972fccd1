namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// A base concept for messing with player skill.
    /// </summary>
    public class Skill
    {
        /// <summary>
        /// The skill name (IE what appears while leveling it up).
        /// </summary>
        public string SkillName;

        /// <summary>
        /// The translation ID for the skill name and description.
        /// </summary>
        public string TranslationID;

        /// <summary>
        /// A custom identifier for the skill.
        /// </summary>
        public string Identifier;

        /// <summary>
        /// The maximum number of levels the skill can be assigned.
        /// </summary>
        public int MaxLevels;

        /// <summary>
        /// The cost, in energy units, to perform the skill.
        /// </summary>
        public int EnergyCost;

        /// <summary>
        /// The amount of bonus the skill awards, as defined by its use case.
        /// </summary>
        public int LevelBonus;

        /// <summary>
        /// The type of skill, currently only used for style coloring.
        /// </summary>
        public SType SkillType;

        /// <summary>
        /// The skill's default level.
        /// </summary>
        public int DefaultAmount;

        /// <summary>
        /// The ID of the first prerequisite skill for this skill, as defined by <see cref="PlayerSkills.LoadSkillList"/>
        /// </summary>
        public int PrereqID;

        /// <summary>
        /// The ID of the optional second prerequisite skill for this skill, as defined by <see cref="PlayerSkills.LoadSkillList"/>
        /// </summary>
        public int SecondaryPrereqID = -1;
    }
}
