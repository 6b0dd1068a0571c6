/// <summary>
/// The names of the languages the settings offer, as Localization knows them.
/// </summary>
public enum LanguageName
{
    English,
    Korean,
    Vietnamese
}
