using Renraro.Lib.Exceptions;
using System;
using System.Text.RegularExpressions;

namespace Renraro.Authentication
{
    /// <summary>
    /// Represents a group.
    /// </summary>
    public class GroupForAuthentication
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupForAuthentication"/> class.
        /// </summary>
        /// <param name="name">The name of the group.</param>
        /// <param name="id">The id of the group.</param>
        public GroupForAuthentication(string name, string id)
        {
            // Both values must be non-blank. Id is checked first, so when both are blank the error
            // names id.
            ArgumentValidation.ThrowIfNullOrWhitespace(id, "id");
            ArgumentValidation.ThrowIfNullOrWhitespace(name, "name");

            ID = id;
            Name = name;
        }

        /// <summary>
        /// Uses the name as the id, for groups that have no separate identifier.
        /// </summary>
        public GroupForAuthentication(string name) : this(name, name)
        {
        }

        /// <summary>
        /// Gets the name without post and prefix.
        /// </summary>
        public string NameWithoutPostAndPrefix
        {
            get
            {
                // Matching is case-sensitive and substring-based. A name containing "language"
                // anywhere takes the language path.
                if (Name.Contains("language"))
                    return getLanguageFromGroup(Name);
                return getGroupFromGroup(Name);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the group is an editor.
        /// </summary>
        public bool IsEditor
        {
            get
            {
                // Case-sensitive substring match. For example, "group_editor" is true but
                // "group_Editor" is false.
                return Name.Contains("editor");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the group is non-localizable.
        /// </summary>
        public bool IsNonLocalizable
        {
            get
            {
                return Name.Contains("nonLocalizable");
            }
        }

        /// <summary>
        /// Gets the language from the group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>The language.</returns>
        private String getLanguageFromGroup(String group)
        {
            // Both groups are greedy, so the language part ends at the last underscore.
            // "x_language_en_editor" gives "en". When there is no match, the result is empty.
            Regex reg = new Regex(@"language_(?<language>.*)_(?<type>.*)");
            return reg.Match(group).Groups["language"].Value;
        }

        /// <summary>
        /// Gets the group from the group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>The group.</returns>
        private String getGroupFromGroup(String group)
        {
            // Greedy, so everything after the first "group_" is returned. "group_a_b" gives "a_b",
            // and no match gives an empty string.
            Regex reg = new Regex(@"group_(?<group>.*)");
            return reg.Match(group).Groups["group"].Value;
        }
    }
}
