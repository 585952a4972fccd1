namespace Meridian___New_World.Engine
{
    /// <summary>
    /// Player numbers and the computer player's tables. HUMAN to COMPUTER3 are the player
    /// numbers 1 to 4 that CurrentPlayer and Main.Players use (blue, green, red, yellow).
    /// </summary>
    public class Players
    {
        public const int HUMAN = 1;
        public const int COMPUTER = 2;
        public const int COMPUTER2 = 3;
        public const int COMPUTER3 = 4;

        /// <summary>
        /// Weapons the AI gives its units, by WeaponTypes position: 1 Laser_Cannon, 2 Auto_Cannon,
        /// 3 Ion_Cannon, 4 Rocket_Launcher. t_AnitAir is also read as a ResearchTechs position,
        /// where 3 is the Ion_Cannon research.
        /// </summary>
        public enum Technologies
        {
            t_AAGuns = 1,
            t_AutoC,
            t_AnitAir,
            t_MissileLauncher
        }

        /// <summary>
        /// Player.AIEvents slots of the AI's build steps. AIObject also uses slots 6 to 21 by
        /// number, so these follow them.
        /// </summary>
        public enum AI_Actions
        {
            ai_Shardium = 22,
            ai_Power_Plant,
            ai_AddLight,
            ai_Lab,
            ai_CurApRes,
            ai_CurTurret,
            ai_Air_Capital,
            ai_Air_Landing,
            ai_CTurret,
            ai_Air_Turret
        }
    }
}
