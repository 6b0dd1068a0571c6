/*
 * Checks how Localization looks up strings and switches language. A GetLanguage reply lists the
 * languages with parallel id and version arrays, plus key and value arrays of strings. GetString
 * prefers the server string, then a supplied default, then the key itself. Language changes raise
 * CurrentLanguageUpdated.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LocalizationTests
{
    [Fact]
    public void ServerStringThenDefaultThenKeyAndSwitchRaisesUpdated()
    {
        EngineLoop.Reset();
        var reply = new SFSObject();
        reply.PutUtfStringArray("language", new[] { "English", "Korean" });
        reply.PutIntArray("languageId", new[] { 14, 15 });
        reply.PutUtfStringArray("languageVersion", new[] { "1", "1" });
        reply.PutUtfString("lang_name", "English");
        reply.PutUtfStringArray("keys", new[] { "ok" });
        reply.PutUtfStringArray("values", new[] { "Okay" });
        int updates = 0;
        System.Action counted = () => updates++;
        Localization.CurrentLanguageUpdated += counted;
        // The handler removal and the switch back to English are in finally, so the static state
        // is restored even when an assert fails.
        try {
            Localization.SetCurrentLanguageManual("English");
            Localization.OnServerMessage("GetLanguage", reply);
            Assert.Equal("Okay", Localization.CommonStrings.ok);
            Assert.Equal("Default", Localization.GetString("not_there", "Default"));
            Assert.Equal("not_there", Localization.GetString("not_there"));

            Localization.SetCurrentLanguageManual("Korean");
            // Korean's id 15 comes from the languageId entry at the same position as "Korean".
            Assert.Equal(15, Localization.CurrentLanguage.Id);
            // No server strings were given for Korean, so ok gives "OK" instead of the server's
            // "Okay".
            Assert.Equal("OK", Localization.CommonStrings.ok);
            // The count covers the two manual switches and the server reply together.
            Assert.Equal(3, updates);
        } finally {
            Localization.CurrentLanguageUpdated -= counted;
            Localization.SetCurrentLanguageManual("English");
        }
    }
}
