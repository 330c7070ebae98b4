/*
 * Collects the string identifiers for achievements and leaderboards as public constants in one
 * static class, so callers pass these names instead of typing the identifiers themselves. The
 * class has no state and no methods.
 */
using UnityEngine;

public static class GPGValues {

    // Achievements.
    public const string achievement_defender = "ACHIEVEMENT_DEFENDER_ID";
    public const string achievement_sniper = "ACHIEVEMENT_SNIPER_ID";
    public const string achievement_godlike = "ACHIEVEMENT_GODLIKE_ID";
    public const string achievement_color_master = "ACHIEVEMENT_COLOR_MASTER_ID";
    public const string achievement_advanced = "ACHIEVEMENT_ADVANCED_ID";
    public const string achievement_pro = "ACHIEVEMENT_PRO_ID";
    public const string achievement_spinner = "ACHIEVEMENT_SPINNER_ID";
    public const string achievement_expert = "ACHIEVEMENT_EXPERT_ID";
    public const string achievement_hero = "ACHIEVEMENT_HERO_ID";
    public const string achievement_skilled = "ACHIEVEMENT_SKILLED_ID";
    public const string achievement_rotator = "ACHIEVEMENT_ROTATOR_ID";
    public const string achievement_trainee = "ACHIEVEMENT_TRAINEE_ID";
    public const string achievement_master = "ACHIEVEMENT_MASTER_ID";
    public const string achievement_bomber = "ACHIEVEMENT_BOMBER_ID";
    public const string achievement_rookie = "ACHIEVEMENT_ROOKIE_ID";
    public const string achievement_slowmo = "ACHIEVEMENT_SLOWMO_ID";
    public const string achievement_island_collector = "ACHIEVEMENT_ISLAND_COLLECTOR_ID";

    // Leaderboards
    public const string leaderboard_classic_mode_ranking = "LEADERBOARD_CLASSIC_MODE_ID";
    public const string leaderboard_sniper_mode_ranking = "LEADERBOARD_SNIPER_MODE_ID";
    public const string leaderboard_gear_mode_ranking = "LEADERBOARD_GEAR_MODE_ID";
    public const string leaderboard_defender_mode_ranking  = "LEADERBOARD_DEFENDER_MODE_ID";

}
