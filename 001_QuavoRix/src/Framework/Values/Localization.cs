/*
 * Keeps one shared set of language strings, filled by the server and read by the rest of the
 * program. The static constructor subscribes OnServerMessage to SFS responses, so replies are
 * caught only once something touches this class. A reply goes through ReadLanguages, which
 * rebuilds the language list, picks current through SelectLanguage, stores any strings under a
 * language name, and then raises CurrentLanguageUpdated. GetString reads the table of
 * current.name, so any strings that arrive before the list are still found once their language
 * name matches.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// The strings of the current language. The server's "GetLanguage" reply lists the languages
/// (SFSHandlers.GetLanguageData) and may carry strings: utf-string arrays "keys" and "values",
/// for the language named by "lang_name" (the current one when absent). A "LocalizationUpdate"
/// push asks for the reply again. GetString gives the server's string, else the default given,
/// else the key. The preferred language is kept in PlayerPrefs.
/// </summary>
public class Localization
{
    public class Language
    {
        public int Id;
        public string name;
        public string countryCode;
        public string image;
        public int version;
    }

    public class AvailableLanguages
    {
        public List<Language> languages = new List<Language>();
        public string prefferedLanguageName;
    }

    public class Setup
    {
        public AvailableLanguages availableLanguages = new AvailableLanguages();
    }

    public static class CommonStrings
    {
        public static string yes { get { return GetString("yes", "Yes"); } }
        public static string no { get { return GetString("no", "No"); } }
        public static string ok { get { return GetString("ok", "OK"); } }
        public static string cancel { get { return GetString("cancel", "Cancel"); } }
        public static string exit { get { return GetString("exit", "Exit"); } }
        public static string all { get { return GetString("all", "All"); } }
        public static string noData { get { return GetString("no_data", "No data"); } }
        public static string loading { get { return GetString("loading", "Loading..."); } }
        public static string errorTitle { get { return GetString("error_title", "Error"); } }
        public static string errorMessage { get { return GetString("error_message", "Something went wrong."); } }
        public static string successTitle { get { return GetString("success_title", "Success"); } }
        public static string tryAgainLater { get { return GetString("try_again_later", "Please try again later."); } }

        public static string ErrorMessage(string error) {
            return GetString(error, errorMessage);
        }
    }

    const string PreferredKey = "preferredLanguage";
    static Localization m_instance;

    public static Localization instance {
        get {
            if (m_instance == null) m_instance = new Localization();
            return m_instance;
        }
    }

    public static event Action CurrentLanguageUpdated;

    public Setup setup = new Setup();
    Language current;
    /// <summary>
    /// Language names are matched ignoring case, while string keys use the default comparer and so
    /// are case-sensitive. Each reply with keys replaces the whole table of its language.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> strings = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds the keys already logged as missing, with a null key stored as empty. It is never
    /// cleared, so a key logged once stays silent even if its string arrives later.
    /// </summary>
    HashSet<string> missing = new HashSet<string>();

    static Localization() {
        SFS.ExtensionResponseReceived += OnServerMessage;
    }

    Localization() {
        // Without a stored preference this is "English". current is a placeholder carrying only a
        // name until the server's list arrives.
        setup.availableLanguages.prefferedLanguageName = PlayerPrefs.GetString(PreferredKey, "English");
        current = new Language { name = setup.availableLanguages.prefferedLanguageName };
    }

    public static Language CurrentLanguage { get { return instance.current; } }

    // A missing key is logged once when logMissing is on.
    public static string GetString(string key, string defaultValue = null, bool logMissing = true) {
        Dictionary<string, string> s;
        string v;
        // For example, with current named "english", a table stored under "English" is still
        // found, because the outer dictionary ignores case.
        if (key != null && instance.strings.TryGetValue(instance.current.name, out s) && s.TryGetValue(key, out v)) return v;
        if (logMissing && instance.missing.Add(key ?? string.Empty)) Logs.Add.Info("Localization: no string for " + key);
        // With no default the key itself is returned, so a null key with no default gives null.
        return defaultValue ?? key;
    }

    public static string FindString(string key) {
        return GetString(key, key, false);
    }

    // The arguments are keys too: each is given in the current language when it has a string.
    public static string GetStringFormat(string key, string defaultValue, params object[] args) {
        // The params array is copied so the caller's array keeps its original values. Arguments
        // that are not strings pass through unchanged.
        var a = (object[])args.Clone();
        for (int i = 0; i < a.Length; i++)
            if (a[i] is string) a[i] = FindString((string)a[i]);
        return string.Format(GetString(key, defaultValue), a);
    }

    public static void SetCurrentLanguageManual(string name) {
        instance.setup.availableLanguages.prefferedLanguageName = name;
        PlayerPrefs.SetString(PreferredKey, name);
        // The requested name is stored even when the server does not list it, in which case
        // SelectLanguage falls back to the first listed language.
        instance.SelectLanguage();
        RaiseUpdated();
    }

    // Hands on the server's language messages; SFS's replies come here by themselves.
    public static void OnServerMessage(string cmd, SFSObject data) {
        if (cmd == SFSHandlers.GetLanguageData.Cmd) {
            instance.ReadLanguages(data);
        } else if (cmd == SFSHandlers.LocalizationUpdateData.Cmd) {
            // The reply to this request comes back through OnServerMessage and is handled by
            // ReadLanguages.
            SFS.SendExtensionRequest(SFSHandlers.GetLanguageData.Cmd, new SFSObject());
        }
    }

    void ReadLanguages(SFSObject data) {
        var d = new SFSHandlers.GetLanguageData(data);
        // An empty list in the reply keeps the previous languages. The other arrays are read at
        // the same index, so each must be at least as long as language.
        if (d.language.Length > 0) {
            setup.availableLanguages.languages.Clear();
            for (int i = 0; i < d.language.Length; i++)
                setup.availableLanguages.languages.Add(new Language { Id = d.languageId[i], name = d.language[i], countryCode = d.languageCountryCode[i], image = d.languageImage[i], version = d.version[i] });
        }
        // Runs before the strings are stored, so a reply without lang_name files its strings under
        // the newly selected language.
        SelectLanguage();
        string[] keys = data.GetUtfStringArraySafe("keys");
        if (keys.Length > 0) {
            string[] values = data.GetUtfStringArraySafe("values", keys.Length);
            string lang = data.GetUtfStringSafe("lang_name");
            var s = new Dictionary<string, string>();
            // If a key appears twice, the later value wins.
            for (int i = 0; i < keys.Length; i++) s[keys[i]] = values[i];
            strings[string.IsNullOrEmpty(lang) ? current.name : lang] = s;
        }
        RaiseUpdated();
    }

    // The preferred language when the server lists it, else the first listed.
    void SelectLanguage() {
        string name = setup.availableLanguages.prefferedLanguageName;
        var list = setup.availableLanguages.languages;
        // When the list is empty, current becomes a placeholder carrying the preferred name.
        current = list.Find(l => string.Equals(l.name, name, StringComparison.OrdinalIgnoreCase))
            ?? (list.Count > 0 ? list[0] : new Language { name = name });
    }

    static void RaiseUpdated() {
        // Raised after every reply and every manual change, even when nothing differs.
        if (CurrentLanguageUpdated != null) CurrentLanguageUpdated();
    }
}
