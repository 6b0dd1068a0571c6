// Stand-in for the receipt printer plugin (a device): always connected; Print writes the receipt's text to the console.
using System;

public static class PrinterAPI
{
    public enum TextAlignment { Left, Right }
    public enum TextAttribute { Normal }
    public enum TextSize { X1, X2, X3, H2 }
    public enum CharSet { KOREAN }

    public class PrintSection
    {
        public string text;
        public TextAlignment alignment;
        public TextAttribute[] attributes;
        public TextSize size;
        public CharSet charSet;
    }

    public static bool Connect() => true;

    public static void Disconnect() { }

    public static void Print(PrintSection[] sections)
    {
        Console.WriteLine("PrinterAPI: receipt");
        foreach (var s in sections) Console.WriteLine(s.text);
    }
}
