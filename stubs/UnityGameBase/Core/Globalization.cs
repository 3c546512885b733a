// Replacement for the UnityGameBase framework (stubs/UnityGameBase): the languages a game registers, localized
// strings (LString) and the game's localization. No translation tables ship with the project: a key that has no
// text in the current language shows the key itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityGameBase.Core.Globalization;

namespace UnityGameBase.Core.Globalization
{
    /// <summary>A language the game supports, registered with an id and its short name ("en").</summary>
    public sealed class Languages
    {
        static readonly SortedDictionary<ushort, Languages> registered = new SortedDictionary<ushort, Languages>();
        static readonly Languages none = new Languages(0, string.Empty);

        Languages(ushort id, string name)
        {
            Id = id;
            Name = name;
        }

        internal ushort Id { get; private set; }
        public string Name { get; private set; }

        public static Languages Add(ushort id, string name)
        {
            var language = new Languages(id, name);
            registered[id] = language;
            return language;
        }

        /// <summary>The ids of the registered languages.</summary>
        public static IEnumerable<ushort> Enumerate()
        {
            return new List<ushort>(registered.Keys);
        }

        public static explicit operator Languages(int id)
        {
            Languages language;
            return registered.TryGetValue((ushort)id, out language) ? language : none;
        }

        public static explicit operator Languages(string name)
        {
            foreach (var language in registered.Values)
                if (string.Equals(language.Name, name, StringComparison.OrdinalIgnoreCase))
                    return language;
            return none;
        }

        public static bool operator ==(Languages a, Languages b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : !ReferenceEquals(b, null) && a.Id == b.Id;
        }

        public static bool operator !=(Languages a, Languages b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as Languages;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A localization key that turns into its text in the current language.</summary>
    public class LString
    {
        public LString(string key)
        {
            Key = key;
        }

        internal string Key { get; private set; }

        /// <summary>The text with {0}, {1}, ... filled in.</summary>
        public string Params(params object[] args)
        {
            var text = ToString();
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        public override string ToString()
        {
            var loca = UGB.Loca;
            return loca != null ? loca.GetText(Key) : (Key ?? string.Empty);
        }

        public static implicit operator LString(string key)
        {
            return new LString(key);
        }

        public static implicit operator string(LString text)
        {
            return text == null ? null : text.ToString();
        }
    }
}

namespace UnityGameBase.Core.Localization
{
    /// <summary>The game's localization: the current language.</summary>
    public class GameLocalization
    {
        readonly GameOptions options;

        internal GameLocalization(GameOptions options)
        {
            this.options = options;
        }

        /// <summary>The short name of the current language ("en").</summary>
        public string currentLanguage
        {
            get
            {
                var language = options != null ? options.CurrentLanguage : null;
                return language != null && language.Id != 0 ? language.Name : GetSystemLanguageShort();
            }
        }

        /// <summary>The text of the key in the current language; no tables ship, so the key shows.</summary>
        internal string GetText(string key)
        {
            return key ?? string.Empty;
        }

        /// <summary>The two-letter name of this machine's language (English when the machine sets none).</summary>
        public static string GetSystemLanguageShort()
        {
            var culture = CultureInfo.CurrentUICulture;
            return culture.Equals(CultureInfo.InvariantCulture) ? "en" : culture.TwoLetterISOLanguageName;
        }
    }
}
