/*
 * Reads the available languages as parallel arrays keyed to the language names, and turns each
 * version string into an int.
 */
using UnityEngine;

namespace SFSHandlers
{
    public class GetLanguageData
    {
        public const string Cmd = "GetLanguage";

        public string[] language;
        public string[] languageCountryCode;
        public int[] languageId;
        public string[] languageImage;
        public int[] version;
        public string message;
        public bool status;

        public GetLanguageData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            language = dataObject.GetUtfStringArraySafe("language");
            // language.Length is passed as the length for every later array read.
            languageId = dataObject.GetIntArraySafe("languageId",language.Length);
            languageCountryCode = dataObject.GetUtfStringArraySafe("languageCountryCode",language.Length);
            languageImage = dataObject.GetUtfStringArraySafe("languageImage",language.Length);
            message = dataObject.GetUtfStringSafe("message");

            string[] versionStr = dataObject.GetUtfStringArraySafe("languageVersion",language.Length);
            // Sized by the language count, so if versionStr has fewer entries the rest stay 0.
            version = new int[language.Length];
            for (int i = 0; i < versionStr.Length; i++)
            {
                // int.Parse throws FormatException on text that is not a whole number, such as
                // "1.2".
                version[i] = int.Parse(versionStr[i]);
            }
        }
    }
}
