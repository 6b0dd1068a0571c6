using System;

/// <summary>
/// A range of whole numbers, both ends included.
/// </summary>
[Serializable]
public class IntRange
{
    public int min;
    public int max;

    public int randomValue { get { return Rand.GetInt(min, max + 1); } }
}
