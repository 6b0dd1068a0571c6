using System.Collections.Generic;

/// <summary>
/// One option a game type, keyed by the type's name. When addAllOption is set, an "all" option
/// with id 0 comes first.
/// </summary>
public class GameSelection : DynamicOptions
{
    public bool addAllOption;

    protected override bool GetAdditionalOptions()
    {
        var d = new List<DynamicOption>();
        if (addAllOption)
            d.Add(new DynamicOption { id = 0, key = "all", name = Localization.CommonStrings.all });
        d.Add(Option(1, GameStatics.GameType.Texas, "Texas Hold'em"));
        d.Add(Option(2, GameStatics.GameType.Badugi, "Badugi"));
        d.Add(Option(3, GameStatics.GameType.SevenStud, "Seven Card Stud"));
        SetAdditionalOptions(d);
        return false;
    }

    DynamicOption Option(int id, GameStatics.GameType type, string name)
    {
        string key = type.ToString();
        return new DynamicOption { id = id, key = key, name = Localization.GetString(key, name) };
    }

    void OnEnable()
    {
        base.OnEnable();
        Localization.CurrentLanguageUpdated += OnLanguageChanged;
    }

    void OnDisable()
    {
        base.OnDisable();
        Localization.CurrentLanguageUpdated -= OnLanguageChanged;
    }

    /// <summary>
    /// The options are made again with the names of the new language.
    /// </summary>
    void OnLanguageChanged()
    {
        if (options.Count > 0)
            GetAdditionalOptions();
    }
}
