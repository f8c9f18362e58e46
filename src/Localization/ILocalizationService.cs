/*
 * Declares localization as a current language code, the available codes, string lookup by key,
 * display names for codes, language switching and change notification.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Kulicky.Core.Localization
{
    public interface ILocalizationService : INotifyPropertyChanged
    {
        string CurrentLanguage { get; }

        IReadOnlyList<string> AvailableLanguages { get; }

        string this[string key] { get; }

        string GetLanguageName(string code);

        void SetLanguage(string code);
    }
}
