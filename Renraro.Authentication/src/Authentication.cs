using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Renraro.Authentication
{
    public class User : IEquatable<User>
    {
        public string ID { get; }
        public string Mail { get; }
        public User(string mail, string id=null) 
        {
            ID = id;
            // Null mail becomes an empty string, so Equals and GetHashCode can call ToLower
            // without a null check.
            Mail = mail ?? "";
        }
        /// <summary>
        /// Equality compares only Mail, ignoring case, and ignores ID.
        /// </summary>
        public bool Equals(User other) =>  Mail.ToLower() == other.Mail.ToLower();

        public override int GetHashCode()
        {
            // Hashes the lowercased Mail so users that differ only in mail casing get equal
            // hashes, as Equals requires.
            return 1110429310 + EqualityComparer<string>.Default.GetHashCode(Mail.ToLower());
        }
    }

    public class Group
    {
        public string Name { get;  }
        public string ID { get;  }
        public Group(string name, string id)
        {
            Name = name;
            ID = id;
        }
        public Group(string name)
        {
            Name = name;
            // Without an explicit ID, the name is also used as the ID.
            ID = name;
        }
        public string NameWithoutPostAndPrefix
        {
            get 
            {
                // A name containing "language" anywhere uses the language pattern; every other
                // name uses the group pattern.
                if (Name.Contains("language"))
                    return getLanguageFromGroup(Name);
                return getGroupFromGroup(Name);
            }            
        }
        public bool IsEditor => Name.Contains("editor");
        public bool IsNonLocalizable => Name.Contains("nonLocalizable");
        private string getLanguageFromGroup(string group)
        {
            // The greedy first group runs to the last underscore, so "language_en_US_editor"
            // yields "en_US"; a non-matching name yields an empty string.
            System.Text.RegularExpressions.Regex getPostAndPrefix_1 = new System.Text.RegularExpressions.Regex("language_(?<language>.*)_(?<type>.*)");
            return getPostAndPrefix_1.Match(group).Groups["language"].Value;
        }
        private string getGroupFromGroup(string group)
        {
            // "group_sales" yields "sales"; a name without "group_" yields an empty string.
            System.Text.RegularExpressions.Regex getPostAndPrefix_1 = new System.Text.RegularExpressions.Regex("group_(?<group>.*)");
            return getPostAndPrefix_1.Match(group).Groups["group"].Value;
        }
    }
}
