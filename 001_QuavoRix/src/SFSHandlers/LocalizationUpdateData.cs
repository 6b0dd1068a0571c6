/*
 * Reads a language update notice giving the language's name, id and version.
 */
using Sfs2X.Entities.Data;
namespace SFSHandlers
{
    public class LocalizationUpdateData
    {
        public const string Cmd = "LocalizationUpdate";

        public string langName;
        public int langId;
        public int langVersion;

        public LocalizationUpdateData(SFSObject dataObject)
        {
            langName = dataObject.GetUtfStringSafe("lang_name");
            langId = dataObject.GetIntSafe("languageId");
            // The version arrives as text; if it does not parse, TryParse sets langVersion to 0.
            int.TryParse(dataObject.GetUtfStringSafe("languageVersion"), out langVersion);
        }
    }
}
