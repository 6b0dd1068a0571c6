/// <summary>
/// A switch standing for the option at index of a DynamicOptions.
/// </summary>
public class DynamicOptionsSwitch : UISwitch
{
    public int index;
}
