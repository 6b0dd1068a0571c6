using System.Globalization;

/// <summary>
/// Number formats for amounts (double.ToAmountString(format)). Korean: thousands grouped with ',', '.' for decimals.
/// </summary>
public static class NumberFormats
{
    public static readonly NumberFormatInfo Korean = new NumberFormatInfo { NumberGroupSeparator = ",", NumberDecimalSeparator = ".", NumberGroupSizes = new[] { 3 } };
}
