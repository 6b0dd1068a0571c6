/// <summary>
/// The buy-in choices for a random table; the options are set on the component.
/// </summary>
public class BuyInSelection : DynamicOptions
{
}
