/*
 * Holds shared constants and turns the server's string keys into meanings. Every key helper first
 * runs its input through Normalize: trim, lower case, spaces to underscores, and null to empty. So
 * "Registration Over" and "registration_over" give the same status. Money and game types are
 * matched by substring. Tournament status is matched by exact value, except that anything
 * containing cancel is Cancelled. The Compare methods fall back to comparing the normalized text
 * when a key is not recognised.
 */
using System;

/// <summary>
/// Scene names, web-service URLs and the game's keys (money, game and tournament status) with their
/// comparisons. Server keys come in several spellings, so they are compared by meaning, ignoring case.
/// </summary>
public static class GameStatics
{
    public const string loginScene = "LoginDesktop";
    public const string lobbyScene = "LobbyDesktop";
    public const string signupScene = "RegisterPlayer";
    public const string loadingScene = "Loading";

    public const string dateTimeFormat = "dd MMM yyyy HH:mm";

    // URLs are rebuilt from ServerConfig.webServicesAddress on every read; file names are appended.
    static string WebUrl(string path) { return "http://" + ServerConfig.webServicesAddress + path; }

    public static string PassEncryptUrl { get { return WebUrl("/index.php/Web_service/pass_encrypt"); } }
    /// <summary>
    /// The upload bases end in '/', so a file name can be appended to them directly.
    /// </summary>
    public static string BaseURLAvatar { get { return WebUrl("/uploads/avatar/"); } }
    public static string BaseURLFlags { get { return WebUrl("/uploads/flags/"); } }
    public static string BaseURLHelpImages { get { return WebUrl("/uploads/help/"); } }
    public static string BaseURLNewsImages { get { return WebUrl("/uploads/news/"); } }
    public static string BaseUrlShopItemsImage { get { return WebUrl("/uploads/shop_items/"); } }
    public static string BaseURLTournamentImages { get { return WebUrl("/uploads/tournament/"); } }
    public static string BaseURLMsgImages { get { return WebUrl("/uploads/messages/"); } }

    public enum GameType
    {
        Undefined,
        Texas,
        Badugi,
        SevenStud
    }

    // The order is the tournament's course; callers compare with < and >=.
    public enum TournamentStatus
    {
        Undefined,
        Recent,
        Registering,
        Registered,
        RegistrationOver,
        RegistrationFull,
        Live,
        Ended,
        Cancelled
    }

    public static class MoneyType
    {
        // "real_money", "cash", "real" ...
        public static bool IsCashType(string key)
        {
            key = Normalize(key);
            // Because this is a substring match, "realmoney" or "cash_in" also count as cash. A
            // key that contains both a cash word and a chip word is both types.
            return key.Contains("real") || key.Contains("cash");
        }

        // "virtual_money", "chip", "chips", "virtual" ...
        public static bool IsChipType(string key)
        {
            key = Normalize(key);
            return key.Contains("virtual") || key.Contains("chip");
        }
    }

    static string Normalize(string key)
    {
        // Only spaces become underscores; hyphens, apostrophes and other separators are kept as
        // they are.
        return key == null ? string.Empty : key.Trim().ToLowerInvariant().Replace(' ', '_');
    }

    public static TournamentStatus GetTournamentStatus(string key)
    {
        key = Normalize(key);
        // This is checked before the switch, so "cancelled", "canceled" and "cancel" all map to
        // Cancelled.
        if (key.Contains("cancel")) return TournamentStatus.Cancelled;
        switch (key)
        {
            case "recent": return TournamentStatus.Recent;
            case "registering": return TournamentStatus.Registering;
            case "registered": return TournamentStatus.Registered;
            case "registration_over": return TournamentStatus.RegistrationOver;
            // Both the singular and the plural spelling lead to RegistrationFull.
            case "registration_full":
            case "registrations_full": return TournamentStatus.RegistrationFull;
            case "live": return TournamentStatus.Live;
            case "ended": return TournamentStatus.Ended;
            default: return TournamentStatus.Undefined;
        }
    }

    public static GameType GetGameType(string key)
    {
        key = Normalize(key);
        // The order matters: stud is checked first, so a key that names both stud and holdem
        // becomes SevenStud.
        if (key.Contains("stud")) return GameType.SevenStud;
        if (key.Contains("badugi")) return GameType.Badugi;
        // Normalize keeps the apostrophe, so "Hold'em" arrives as "hold'em" and needs its own
        // check.
        if (key.Contains("texas") || key.Contains("holdem") || key.Contains("hold'em")) return GameType.Texas;
        return GameType.Undefined;
    }

    public static bool CompareMoneyTypes(string a, string b)
    {
        // Two keys that are not recognised are still equal when their normalized text matches; for
        // example, "Gold Coins" and "gold_coins".
        return (MoneyType.IsCashType(a) && MoneyType.IsCashType(b))
            || (MoneyType.IsChipType(a) && MoneyType.IsChipType(b))
            || Normalize(a) == Normalize(b);
    }

    public static bool CompareGameTypes(string a, string b)
    {
        GameType t = GetGameType(a);
        // Only a's type decides the path. If a is Undefined, b is compared as text; for example,
        // "Omaha" equals "omaha" but not "Texas".
        return t != GameType.Undefined ? t == GetGameType(b) : Normalize(a) == Normalize(b);
    }

    public static bool CompareUsernames(string a, string b)
    {
        // Null stays null, so two null names are equal and a null name equals no non-null name.
        return string.Equals(a == null ? null : a.Trim(), b == null ? null : b.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}
