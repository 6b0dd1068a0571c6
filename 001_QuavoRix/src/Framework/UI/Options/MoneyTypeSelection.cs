using System.Collections.Generic;

/// <summary>
/// Cash (real_money) and chip (virtual_money) options. When addAllOption is set, an "all" option
/// with id 0 comes first.
/// </summary>
public class MoneyTypeSelection : DynamicOptions
{
    public bool addAllOption;

    protected override bool GetAdditionalOptions()
    {
        var d = new List<DynamicOption>();
        if (addAllOption)
            d.Add(new DynamicOption { id = 0, key = "all", name = Localization.CommonStrings.all });
        d.Add(new DynamicOption { id = 1, key = "real_money", name = Localization.GetString("cash", "Cash") });
        d.Add(new DynamicOption { id = 2, key = "virtual_money", name = Localization.GetString("chip", "Chip") });
        SetAdditionalOptions(d);
        return false;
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
