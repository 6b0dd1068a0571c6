using System;

/// <summary>
/// One option of a DynamicOptions: id and key for the code, name for the player.
/// </summary>
[Serializable]
public class DynamicOption
{
    public int id;
    public string key;
    public string name;
}
