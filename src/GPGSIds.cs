/// <summary>
/// Static class holding 38 string constants, one per achievement, with no state and no methods.
/// Each field is named achievement_ followed by a snake_case title, and code elsewhere reads the
/// fields directly by name. Because the class is static, it cannot be instantiated or subclassed.
/// All 38 values are distinct, so each value maps back to exactly one field.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// These are const, so their values are copied into the code that reads them at compile time. A
    /// changed value reaches that code only after it is rebuilt.
    /// </summary>
    public const string achievement_nightlife = "ACHIEVEMENT_ID_NIGHTLIFE";
    public const string achievement_this_fair_is_cool = "ACHIEVEMENT_ID_THIS_FAIR_IS_COOL";
    public const string achievement_the_best_fair_worldwide = "ACHIEVEMENT_ID_THE_BEST_FAIR_WORLDWIDE";
    public const string achievement_my_computer = "ACHIEVEMENT_ID_MY_COMPUTER";
    public const string achievement_my_first_smartphone = "ACHIEVEMENT_ID_MY_FIRST_SMARTPHONE";
    public const string achievement_im_attending_game_world = "ACHIEVEMENT_ID_IM_ATTENDING_GAME_WORLD";
    public const string achievement_cinema_tonite = "ACHIEVEMENT_ID_CINEMA_TONITE";
    public const string achievement_crash_course = "ACHIEVEMENT_ID_CRASH_COURSE";
    public const string achievement_pay_your_debts = "ACHIEVEMENT_ID_PAY_YOUR_DEBTS";
    public const string achievement_i_am_me_of_the_future = "ACHIEVEMENT_ID_I_AM_ME_OF_THE_FUTURE";
    /// <summary>
    /// Each value is the field name in upper case, with the leading achievement_ written as
    /// ACHIEVEMENT_ID_. Keep this pattern when adding an entry so that names and values still line
    /// up.
    /// </summary>
    public const string achievement_my_big_youtuber_wedding = "ACHIEVEMENT_ID_MY_BIG_YOUTUBER_WEDDING";
    public const string achievement_welcome_youtuber = "ACHIEVEMENT_ID_WELCOME_YOUTUBER";
    public const string achievement_bread_eater = "ACHIEVEMENT_ID_BREAD_EATER";
    public const string achievement_furniture_collector = "ACHIEVEMENT_ID_FURNITURE_COLLECTOR";
    public const string achievement_retro_fan = "ACHIEVEMENT_ID_RETRO_FAN";
    public const string achievement_an_awesome_apartment = "ACHIEVEMENT_ID_AN_AWESOME_APARTMENT";
    public const string achievement_the_last_boundary = "ACHIEVEMENT_ID_THE_LAST_BOUNDARY";
    public const string achievement_card_collector = "ACHIEVEMENT_ID_CARD_COLLECTOR";
    public const string achievement_this_computer_rocks = "ACHIEVEMENT_ID_THIS_COMPUTER_ROCKS";
    public const string achievement_what_a_mansion = "ACHIEVEMENT_ID_WHAT_A_MANSION";
    public const string achievement_too_many_haters_around = "ACHIEVEMENT_ID_TOO_MANY_HATERS_AROUND";
    public const string achievement_best_gamer_ever = "ACHIEVEMENT_ID_BEST_GAMER_EVER";
    public const string achievement_everybodys_watching_me = "ACHIEVEMENT_ID_EVERYBODYS_WATCHING_ME";
    public const string achievement_sparks_fly = "ACHIEVEMENT_ID_SPARKS_FLY";
    /// <summary>
    /// Field names may be long; the value follows the same pattern in full, with nothing shortened.
    /// </summary>
    public const string achievement_youve_let_the_community_down = "ACHIEVEMENT_ID_YOUVE_LET_THE_COMMUNITY_DOWN";
    public const string achievement_love_is_in_the_air = "ACHIEVEMENT_ID_LOVE_IS_IN_THE_AIR";
    public const string achievement_hand_in_hand = "ACHIEVEMENT_ID_HAND_IN_HAND";
    public const string achievement_bye_bye_mom = "ACHIEVEMENT_ID_BYE_BYE_MOM";
    public const string achievement_first_step_to_fame = "ACHIEVEMENT_ID_FIRST_STEP_TO_FAME";
    public const string achievement_im_living_in_the_penthouse = "ACHIEVEMENT_ID_IM_LIVING_IN_THE_PENTHOUSE";
    public const string achievement_bookworm = "ACHIEVEMENT_ID_BOOKWORM";
    public const string achievement_too_expensive = "ACHIEVEMENT_ID_TOO_EXPENSIVE";
    public const string achievement_ive_got_a_playstudios = "ACHIEVEMENT_ID_IVE_GOT_A_PLAYSTUDIOS";
    public const string achievement_console_collector = "ACHIEVEMENT_ID_CONSOLE_COLLECTOR";
    public const string achievement_clothes_collector = "ACHIEVEMENT_ID_CLOTHES_COLLECTOR";
    public const string achievement_im_a_super_hero = "ACHIEVEMENT_ID_IM_A_SUPER_HERO";
    public const string achievement_subscribers_growth = "ACHIEVEMENT_ID_SUBSCRIBERS_GROWTH";
    /// <summary>
    /// A new achievement only needs a new constant here, because nothing in this class lists or
    /// counts the fields.
    /// </summary>
    public const string achievement_fail = "ACHIEVEMENT_ID_FAIL";
}
