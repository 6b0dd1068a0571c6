/*
 * Gives random values from one System.Random that every method shares, made when the class is
 * first used. Overloads with one bound start at 0, and GetIntArray fills each slot through GetInt.
 */
using System;

/// <summary>
/// Random values. Upper bounds are exclusive.
/// </summary>
public static class Rand
{
    static readonly Random random = new Random();

    // True with the given chance in percent.
    public static bool GetBool(int percent = 50)
    {
        // Next(100) gives 0 to 99, so 0 percent is never true and 100 is always true.
        return random.Next(100) < percent;
    }

    public static int GetInt(int max)
    {
        return GetInt(0, max);
    }

    public static int GetInt(int min, int max)
    {
        // When max <= min, min comes back without calling Next; for example, GetInt(5, 3) gives 5.
        return max <= min ? min : random.Next(min, max);
    }

    public static double GetDouble(double max)
    {
        return random.NextDouble() * max;
    }

    public static float GetFloat(float max)
    {
        return GetFloat(0f, max);
    }

    public static float GetFloat(float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }

    public static int[] GetIntArray(int count, int min, int max)
    {
        int[] values = new int[count];
        for (int i = 0; i < count; i++)
            values[i] = GetInt(min, max);
        return values;
    }
}
