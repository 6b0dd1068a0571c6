/*
 * Holds shared appearance settings: window title and size, progress bar color, and an icon and
 * background image taken from embedded resources.
 */
using System.Drawing;

public class Config
{
    public static Color progressBarColor = Color.FromArgb(255, 0, 72);
    public const string windowTitle = "JalraVo";
    public const int windowWidth = 600;
    public const int windowHeight = 400;
    public static System.Drawing.Icon icon = ZipExtractor.Properties.Resources.MainIcon;
    public static Image background = ZipExtractor.Properties.Resources.Background;
}
