/*
 * Supplies a fixed list of tournament status filters with ids 1 to 7, plus an optional "All" entry
 * with id 0 placed first. Each entry is named from localization, with an English default. When the
 * language changes, the names are read again and listeners are told through FireOptionsUpdated;
 * that handler is attached on enable and detached on disable.
 */
using System.Collections.Generic;

public class TournamentStatusSelection : DynamicOptions
{
    /// <summary>
    /// OnLanguageChanged uses this flag to find where the status entries start, so it has to match
    /// the list that was built.
    /// </summary>
    public bool addAllOption    = false;
    protected override bool GetAdditionalOptions()
    {
        List<DynamicOption>     options = new List<DynamicOption>();

        if (addAllOption)
        {
            options.Add(new DynamicOption { id = 0, key = "all", name = Localization.GetString("all", "All") });
        }

        options.Add(new DynamicOption { id = 1, key = "recent", name = Localization.GetString("recent", "Recent") });
        options.Add(new DynamicOption { id = 2, key = "registering", name = Localization.GetString("registering", "Registering") });
        options.Add(new DynamicOption { id = 3, key = "registered", name = Localization.GetString("registered", "Registered") });
        options.Add(new DynamicOption { id = 4, key = "registration_over", name = Localization.GetString("registration_over", "Registration Over") });
        options.Add(new DynamicOption { id = 5, key = "registrations_full", name = Localization.GetString("registrations_full", "Registrations Full") });
        options.Add(new DynamicOption { id = 6, key = "live", name = Localization.GetString("live", "Live") });
        options.Add(new DynamicOption { id = 7, key = "ended", name = Localization.GetString("ended", "Ended") });

        SetAdditionalOptions(options);

        return false; //all items are static so return false
    }

    void OnEnable()
    {
        base.OnEnable();

        Localization.CurrentLanguageUpdated     += OnLanguageChanged;
    }

    void OnDisable()
    {
        base.OnDisable();

        Localization.CurrentLanguageUpdated     -= OnLanguageChanged;
    }

    void OnLanguageChanged()
    {
        // Renames entries by position and relies on them staying in the order GetAdditionalOptions
        // added them; each name is looked up again by the entry's own key.
        if (options.Count > 0)
        {
            int index = 0;
            if (addAllOption)
            {
                // The all entry takes its name from the common strings rather than by key lookup.
                options[index].name = Localization.CommonStrings.all;
                index++;
            }
            options[index].name = Localization.GetString(options[index].key, "Recent");
            index++;
            options[index].name = Localization.GetString(options[index].key, "Registering");
            index++;
            options[index].name = Localization.GetString(options[index].key, "Registered");
            index++;
            options[index].name = Localization.GetString(options[index].key, "Registration Over");
            index++;
            options[index].name = Localization.GetString(options[index].key, "Registrations Full");
            index++;
            options[index].name = Localization.GetString(options[index].key, "Live");
            index++;
            options[index].name = Localization.GetString(options[index].key, "Ended");

            FireOptionsUpdated();
        }
    }
}
