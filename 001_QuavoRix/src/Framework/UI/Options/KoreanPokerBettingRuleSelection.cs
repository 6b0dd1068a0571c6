/// <summary>
/// The betting rules of Korean poker for a random table; the options are set on the component.
/// </summary>
public class KoreanPokerBettingRuleSelection : DynamicOptions
{
}
