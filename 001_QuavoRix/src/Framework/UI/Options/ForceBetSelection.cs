/// <summary>
/// The forced bet choices for a random table; the options are set on the component.
/// </summary>
public class ForceBetSelection : DynamicOptions
{
}
