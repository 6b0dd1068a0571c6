/*
 * Builds the fixed list of item-type choices for a dynamic options control and keeps their display
 * names in the current language. GetAdditionalOptions hands the base class up to six options, with
 * an optional "all" entry first. OnLanguageChanged later rewrites those names in place by
 * position, so both methods must add and walk the entries in the same order.
 */
using System.Collections.Generic;

public class ItemTypeSelection : DynamicOptions
{
    /// <summary>
    /// When true, an extra option with id 0 and key "all" is placed ahead of the five fixed types,
    /// shifting each of them down one position.
    /// </summary>
    public bool addAllOption;
    protected override bool GetAdditionalOptions()
    {
        var d = new List<DynamicOption>();

        if (addAllOption)
        {
            d.Add(new DynamicOption
            {
                id = 0,
                key = "all",
                name = Localization.CommonStrings.all,
            });
        }

        d.Add(new DynamicOption
        {
            id = 1,
            key = "cash",
            name = Localization.GetString("cash", "Cash"),
        });

        d.Add(new DynamicOption
        {
            id = 2,
            key = "chip",
            name = Localization.GetString("chip", "Chip"),
        });

        d.Add(new DynamicOption
        {
            id = 3,
            key = "gold",
            name = Localization.GetString("gold", "Gold"),
        });

        d.Add(new DynamicOption
        {
            id = 4,
            key = "ticket",
            name = Localization.GetString("ticket", "Ticket"),
        });
        d.Add(new DynamicOption
        {
            id = 5,
            key = "avatar",
            name = Localization.GetString("avatar", "Avatar"),
        });

        SetAdditionalOptions(d);
        return false;
    }

    private void OnEnable()
    {
        base.OnEnable();
        Localization.CurrentLanguageUpdated += OnLanguageChanged;
    }
    private void OnDisable()
    {
        base.OnDisable();
        Localization.CurrentLanguageUpdated -= OnLanguageChanged;
    }

    void OnLanguageChanged()
    {
        // Names are reassigned by index. With addAllOption on, index 0 is "all" and cash sits at
        // 1; with it off, cash sits at 0. Nothing happens until options exist.
        if (options.Count > 0)
        {
            int i = 0;
            if (addAllOption)
            {
                options[i].name = Localization.CommonStrings.all;
                i++;
            }
            options[i].name = Localization.GetString("cash", "Cash");
            i++;

            options[i].name = Localization.GetString("chip", "Chip");
            i++;

            options[i].name = Localization.GetString("gold", "Gold");
            i++;

            options[i].name = Localization.GetString("ticket", "Ticket");
            i++;

            options[i].name = Localization.GetString("avatar", "Avatar");

            FireOptionsUpdated();
        }
    }
}
