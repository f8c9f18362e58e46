/*
 * Checks that text lookup falls back from the chosen language to English and then to the key
 * itself, and that the available languages and their display names come from the JSON files in the
 * folder.
 */
using Kulicky.Core.Localization;

namespace Kulicky.Core.Tests;

public class LocalizationTests : TempDirectoryTest
{
    [Fact]
    public void MissingKeys_FallBackToEnglishThenTheKey_AndLanguagesComeFromTheFolder()
    {
        File.WriteAllText(Path.Combine(Dir, "en.json"), """{"languageName":"English","hello":"Hello","bye":"Bye"}""");
        File.WriteAllText(Path.Combine(Dir, "cs.json"), """{"languageName":"Čeština","hello":"Ahoj"}""");

        var localization = new JsonLocalizationService(Dir, "cs");

        // "bye" is missing in Czech, so it comes from English. "unknown" is in neither file, so
        // the key itself is returned.
        Assert.Equal(["Ahoj", "Bye", "unknown"], [localization["hello"], localization["bye"], localization["unknown"]]);
        Assert.Equal(["cs", "en"], localization.AvailableLanguages);
        // The display name is the file's "languageName" value.
        Assert.Equal("Čeština", localization.GetLanguageName("cs"));
    }
}
