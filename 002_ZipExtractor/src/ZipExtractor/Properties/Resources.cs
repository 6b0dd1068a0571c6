/*
 * Reads the icon and the background image from resources embedded in the assembly, by their full
 * manifest names; each property read builds a new object from a new stream.
 */
using System.Drawing;
using System.Reflection;

namespace ZipExtractor.Properties {
    /// <summary>
    /// The art embedded in the assembly (Resources/MainIcon.ico and Resources/Background.png).
    /// </summary>
    internal class Resources {
        static Assembly assembly = typeof(Resources).Assembly;

        internal static Icon MainIcon {
            get { return new Icon(assembly.GetManifestResourceStream("ZipExtractor.Resources.MainIcon.ico")); }
        }

        internal static Image Background {
            get { return Image.FromStream(assembly.GetManifestResourceStream("ZipExtractor.Resources.Background.png")); }
        }
    }
}
