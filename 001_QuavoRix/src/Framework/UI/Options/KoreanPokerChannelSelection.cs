/// <summary>
/// The channels of the Korean poker lobby for a random table; the options are set on the component.
/// </summary>
public class KoreanPokerChannelSelection : DynamicOptions
{
}
