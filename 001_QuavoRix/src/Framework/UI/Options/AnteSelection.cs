/// <summary>
/// The ante choices for a random table; the options are set on the component.
/// </summary>
public class AnteSelection : DynamicOptions
{
}
