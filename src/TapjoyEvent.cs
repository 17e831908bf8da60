/// <summary>
/// Declares the event names this game sends to the Tapjoy SDK, each constant's value spelling its
/// own name, and maps the tutorial events to positions in a saved flag string.
/// GetPrefIndexByTapEvent gives the 58 tutorial constants the indices 1 to 58, in the order of its
/// switch cases. TapjoyManager.TrackTutorialEventOnce uses that index as the character position
/// that records whether the step was already sent. Because some steps have two constants, the index
/// runs ahead of the step number, and every other name gets 0.
/// </summary>
public class TapjoyEvent
{
    /// <summary>
    /// Tutorial constants carry a three-digit step number, and one step number can have two
    /// constants, each with its own flag index. Changing a value changes the event name that is
    /// sent. Reordering the switch cases moves previously saved flags onto different steps.
    /// </summary>
    public const string tutorial_step_001_imyourinvestor = "tutorial_step_001_imyourinvestor";
    public const string tutorial_step_002_tapnext = "tutorial_step_002_tapnext";

    /// <summary>
    /// Up to step 003 the step number and the index are equal.
    /// </summary>
    public const string tutorial_step_003_name = "tutorial_step_003_name";
    public const string tutorial_step_004_male = "tutorial_step_004_male";
    /// <summary>
    /// Shares step 004 with the male constant but takes index 5. From step 005 on, each index is
    /// one above the step number: 005 maps to 6 and 018 to 19.
    /// </summary>
    public const string tutorial_step_004_female = "tutorial_step_004_female";

    public const string tutorial_step_005_tapstarttrading = "tutorial_step_005_tapstarttrading";
    public const string tutorial_step_006_okayname = "tutorial_step_006_okayname";
    public const string tutorial_step_007_tapnext = "tutorial_step_007_tapnext";

    public const string tutorial_step_008_justtapthescreen = "tutorial_step_008_justtapthescreen";
    public const string tutorial_step_009_tapokay = "tutorial_step_009_tapokay";

    public const string tutorial_step_010_taptoearn = "tutorial_step_010_taptoearn";
    public const string tutorial_step_011_nowyouhave = "tutorial_step_011_nowyouhave";
    public const string tutorial_step_012_tapokay = "tutorial_step_012_tapokay";

    public const string tutorial_step_013_pointplayerskillpanel = "tutorial_step_013_pointplayerskillpanel";
    public const string tutorial_step_014_tapplayerskillpanel = "tutorial_step_014_tapplayerskillpanel";
    public const string tutorial_step_015_taplevelup = "tutorial_step_015_taplevelup";
    public const string tutorial_step_016_tapcloseplayerskill = "tutorial_step_016_tapcloseplayerskill";
    public const string tutorial_step_017_greatnowlets = "tutorial_step_017_greatnowlets";
    public const string tutorial_step_018_tapokay = "tutorial_step_018_tapokay";

    /// <summary>
    /// The two outcomes of step 019 take indices 20 and 21, so the gap grows to two and step 020
    /// maps to 22.
    /// </summary>
    public const string tutorial_step_019_success = "tutorial_step_019_success";
    public const string tutorial_step_019_fail = "tutorial_step_019_fail";

    public const string tutorial_step_020_impressive = "tutorial_step_020_impressive";
    public const string tutorial_step_021_tapokay = "tutorial_step_021_tapokay";

    /// <summary>
    /// Steps 022 to 028 form one run with indices 24 to 30.
    /// </summary>
    public const string tutorial_step_022_pointtrader = "tutorial_step_022_pointtrader";
    public const string tutorial_step_023_taptraderpanel = "tutorial_step_023_taptraderpanel";
    public const string tutorial_step_024_tapgettraders = "tutorial_step_024_tapgettraders";
    public const string tutorial_step_025_tapfreetrader = "tutorial_step_025_tapfreetrader";
    public const string tutorial_step_026_tapopendoor = "tutorial_step_026_tapopendoor";
    public const string tutorial_step_027_yougottrader = "tutorial_step_027_yougottrader";
    public const string tutorial_step_028_tapokay = "tutorial_step_028_tapokay";
    /// <summary>
    /// The second constant of step 028 takes index 31, so step 029 maps to 32 and the gap is three
    /// from here.
    /// </summary>
    public const string tutorial_step_028_tapx = "tutorial_step_028_tapx";
    public const string tutorial_step_029_traderdetails = "tutorial_step_029_traderdetails";
    public const string tutorial_step_030_tapx = "tutorial_step_030_tapx";
    public const string tutorial_step_031_pointtraderbuy = "tutorial_step_031_pointtraderbuy";
    public const string tutorial_step_032_taptraderbuy = "tutorial_step_032_taptraderbuy";
    public const string tutorial_step_033_lookslike = "tutorial_step_033_lookslike";
    public const string tutorial_step_034_tapokay = "tutorial_step_034_tapokay";
    public const string tutorial_step_035_traderrecommend = "tutorial_step_035_traderrecommend";
    public const string tutorial_step_036_tapbuy = "tutorial_step_036_tapbuy";
    public const string tutorial_step_037_pointtradersell = "tutorial_step_037_pointtradersell";
    public const string tutorial_step_038_taptradersell = "tutorial_step_038_taptradersell";
    public const string tutorial_step_039_tapfbshare = "tutorial_step_039_tapfbshare";
    public const string tutorial_step_040_tapokay = "tutorial_step_040_tapokay";

    /// <summary>
    /// Steps 041 and 042 map to 44 and 45.
    /// </summary>
    public const string tutorial_step_041_nowletssee = "tutorial_step_041_nowletssee";
    public const string tutorial_step_042_tapokay = "tutorial_step_042_tapokay";

    public const string tutorial_step_043_pointstockpanel = "tutorial_step_043_pointstockpanel";
    public const string tutorial_step_044_tapstockpanel = "tutorial_step_044_tapstockpanel";
    public const string tutorial_step_045_tapbuytrade = "tutorial_step_045_tapbuytrade";
    public const string tutorial_step_046_tapcrackacola = "tutorial_step_046_tapcrackacola";
    public const string tutorial_step_047_tapbuy = "tutorial_step_047_tapbuy";
    /// <summary>
    /// The second constant of step 047 takes index 51, leaving a gap of four: 048 maps to 52 and
    /// 049 maps to 53.
    /// </summary>
    public const string tutorial_step_047_tapx = "tutorial_step_047_tapx";
    public const string tutorial_step_048_goodchoice = "tutorial_step_048_goodchoice";
    public const string tutorial_step_049_tapokay = "tutorial_step_049_tapokay";

    /// <summary>
    /// Mail events have no flag index. The first three groups share the prefixes that
    /// TapjoyManager.GetMailEventPrefix returns (watchvideogem, gem and watchvideobonus), followed
    /// by an action such as show, tap or tapclaim.
    /// </summary>
    public const string mail_watchvideogem_show = "mail_watchvideogem_show";
    public const string mail_watchvideogem_tap = "mail_watchvideogem_tap";
    public const string mail_watchvideogem_tapnothanks = "mail_watchvideogem_tapnothanks";
    public const string mail_watchvideogem_tapx = "mail_watchvideogem_tapx";
    public const string mail_watchvideogem_tapclaim = "mail_watchvideogem_tapclaim";
    public const string mail_gem_show = "mail_gem_show";
    public const string mail_gem_tap = "mail_gem_tap";
    public const string mail_watchvideobonus_show = "mail_watchvideobonus_show";
    public const string mail_watchvideobonus_tap = "mail_watchvideobonus_tap";
    public const string mail_watchvideobonus_tapnothanks = "mail_watchvideobonus_tapnothanks";
    public const string mail_watchvideobonus_tapx = "mail_watchvideobonus_tapx";
    public const string mail_watchvideobonus_tapclaim = "mail_watchvideobonus_tapclaim";

    /// <summary>
    /// Trader and tap events sent outside the tutorial, like the two below; GetPrefIndexByTapEvent
    /// maps each of them to 0.
    /// </summary>
    public const string get_trader_coin = "get_trader_coin";
    public const string get_trader_gem = "get_trader_gem";
    public const string makeitrain_tap = "makeitrain_tap";

    public const string traders_69 = "traders_69";

    public const string get_trader_duplicate = "get_trader_duplicate";

    /// <summary>
    /// Format string whose placeholder TapjoyManager.TrackPremiumUniqueTraderEvent fills with the
    /// premium trader count padded to three digits. Three traders give
    /// get_premium_unique_trader_003.
    /// </summary>
    public const string get_premium_unique_trader_nnn = "get_premium_unique_trader_{0}";

    public const string mail_show = "mail_show";

    /// <summary>
    /// Neither investor event appears in the switch, so both map to 0.
    /// </summary>
    public const string investor_success = "investor_success";
    public const string investor_fail = "investor_fail";

    /// <summary>
    /// These steps are declared after the non-tutorial events but sit last in the switch. They take
    /// indices 54 to 58, keeping the gap of four from step 050 on.
    /// </summary>
    public const string tutorial_step_050_open_index = "tutorial_step_050_open_index";
    public const string tutorial_step_051_buy_low = "tutorial_step_051_buy_low";
    public const string tutorial_step_052_buy_high = "tutorial_step_052_buy_high";
    public const string tutorial_step_053_open_result = "tutorial_step_053_open_result";
    public const string tutorial_step_054_claim_reward = "tutorial_step_054_claim_reward";

    /// <summary>
    /// Like the other trader events, this one has no flag index.
    /// </summary>
    public const string get_trader_merdinus = "get_trader_merdinus";

    /// <summary>
    /// Finds the position of a tutorial event in the saved flag string. Matching uses exact string
    /// equality, so a name that differs only in case, or a null name, falls through to 0. No
    /// tutorial step ever gets index 0, so callers that index the flag string with the result treat
    /// its first character as one shared slot for every unlisted name.
    /// </summary>
    public static int GetPrefIndexByTapEvent(string name)
    {
        switch (name)
        {
            case tutorial_step_001_imyourinvestor: return 1;
            case tutorial_step_002_tapnext: return 2;
            case tutorial_step_003_name: return 3;
            case tutorial_step_004_male: return 4;
            case tutorial_step_004_female: return 5;
            case tutorial_step_005_tapstarttrading: return 6;
            case tutorial_step_006_okayname: return 7;
            case tutorial_step_007_tapnext: return 8;
            case tutorial_step_008_justtapthescreen: return 9;
            case tutorial_step_009_tapokay: return 10;
            case tutorial_step_010_taptoearn: return 11;
            case tutorial_step_011_nowyouhave: return 12;
            case tutorial_step_012_tapokay: return 13;
            case tutorial_step_013_pointplayerskillpanel: return 14;
            case tutorial_step_014_tapplayerskillpanel: return 15;
            case tutorial_step_015_taplevelup: return 16;
            case tutorial_step_016_tapcloseplayerskill: return 17;
            case tutorial_step_017_greatnowlets: return 18;
            case tutorial_step_018_tapokay: return 19;
            case tutorial_step_019_success: return 20;
            case tutorial_step_019_fail: return 21;
            case tutorial_step_020_impressive: return 22;
            case tutorial_step_021_tapokay: return 23;
            case tutorial_step_022_pointtrader: return 24;
            case tutorial_step_023_taptraderpanel: return 25;
            case tutorial_step_024_tapgettraders: return 26;
            case tutorial_step_025_tapfreetrader: return 27;
            case tutorial_step_026_tapopendoor: return 28;
            case tutorial_step_027_yougottrader: return 29;
            case tutorial_step_028_tapokay: return 30;
            case tutorial_step_028_tapx: return 31;
            case tutorial_step_029_traderdetails: return 32;
            case tutorial_step_030_tapx: return 33;
            case tutorial_step_031_pointtraderbuy: return 34;
            case tutorial_step_032_taptraderbuy: return 35;
            case tutorial_step_033_lookslike: return 36;
            case tutorial_step_034_tapokay: return 37;
            case tutorial_step_035_traderrecommend: return 38;
            case tutorial_step_036_tapbuy: return 39;
            case tutorial_step_037_pointtradersell: return 40;
            case tutorial_step_038_taptradersell: return 41;
            case tutorial_step_039_tapfbshare: return 42;
            case tutorial_step_040_tapokay: return 43;
            case tutorial_step_041_nowletssee: return 44;
            case tutorial_step_042_tapokay: return 45;
            case tutorial_step_043_pointstockpanel: return 46;
            case tutorial_step_044_tapstockpanel: return 47;
            case tutorial_step_045_tapbuytrade: return 48;
            case tutorial_step_046_tapcrackacola: return 49;
            case tutorial_step_047_tapbuy: return 50;
            case tutorial_step_047_tapx: return 51;
            case tutorial_step_048_goodchoice: return 52;
            case tutorial_step_049_tapokay: return 53;
            case tutorial_step_050_open_index: return 54;
            case tutorial_step_051_buy_low: return 55;
            case tutorial_step_052_buy_high: return 56;
            case tutorial_step_053_open_result: return 57;
            case tutorial_step_054_claim_reward: return 58;
        }
        // Every constant outside the tutorial set ends here, such as mail_show or traders_69.
        return 0;
    }
}
