/*
 * Stores languages as value and display-name pairs and joins them into one comma-separated string,
 * each shown as Display with Value in parentheses, for example English(en).
 */
using System.Collections.Generic;
using System;

namespace Renraro.AddIn.Office.SearchPanel {
    [Serializable]
    public class Language {
        public Language() {
            Value = "";
            Display = "";
        }

        public string Value { get; set; }
        public string Display { get; set; }

        public override string ToString() {
            return Display + "(" + Value + ")";
        }
    }

    [Serializable]
    public class LanguageList {
        public LanguageList() {
            Languages = new List<Language>();
        }

        public void Add(string value, string display) {
            Language language = new Language() { Value = value, Display = display };
            // Language defines no equality, so Contains compares references and never finds a
            // newly made Language, which lets pairs with the same text be added twice.
            if (!Languages.Contains(language)) {
                Languages.Add(language);
            }
        }

        public void Remove(Language choice) {
            Languages.Remove(choice);
        }

        public List<Language> Languages { get; set; }

        public override string ToString() {
            List<string> values = new List<string>();
            foreach (Language language in Languages) values.Add(language.ToString());
            return string.Join(",", values.ToArray());
        }
    }
}
