/*
 * Holds one user's account data as read-only properties, filled only through CreateUser or Clone,
 * and both go through init. init keeps its own copy of the client settings XML, so neither the
 * caller's document nor a clone's is shared with this user. ThrowIfNotValidUserId is a separate
 * static check that rejects empty ids and ids with characters other than letters, digits,
 * underscore and hyphen.
 */
using System;
using System.Xml.Linq;

namespace Renraro.Users
{

    public class User : ICloneable
    {

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Password { get; private set; }
        public string Email { get; private set; }
        public string WindowsDomainUser { get; private set; }
        public bool IsActive { get; private set; }
        public bool IsGroup { get; private set; }
        public string DefaultCompany { get; private set; }
        public Guid DefaultInfoGroup { get; private set; }
        public XDocument ClientSettings { get; private set; }
        public bool FromAD { get; private set; }

        private void init(string id, string name, string description, string password, string email, string windowsDomainUser, bool isActive, bool isGroup, string defaultCompany, Guid defaultInfoGroup, XDocument clientSettings, bool fromAD)
        {
            Id = id;
            Name = name;
            Description = description;
            Password = password;
            Email = email;
            WindowsDomainUser = windowsDomainUser;
            IsActive = isActive;
            IsGroup = isGroup;
            DefaultCompany = defaultCompany;
            DefaultInfoGroup = defaultInfoGroup;
            // new XDocument(XDocument) makes a deep copy, so later edits to the passed document
            // don't change this user. null stays null.
            ClientSettings = clientSettings != null ? new XDocument(clientSettings) : null;
            FromAD = fromAD;
        }

        public static User CreateUser(string id, string name, string description, string password, string email, string windowsDomainUser, bool isActive, bool isGroup, string defaultCompany, Guid defaultInfoGroup, XDocument clientSettings, bool fromAD)
        {
            User user = new User();
            user.init(id, name, description, password, email, windowsDomainUser, isActive, isGroup, defaultCompany, defaultInfoGroup, clientSettings, fromAD);
            return user;
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Passes the current values back through init, so the clone gets its own copy of
            // ClientSettings while the immutable strings are shared.
            var retUser = new User();
            retUser.init(Id, Name, Description, Password, Email, WindowsDomainUser, IsActive, IsGroup, DefaultCompany, DefaultInfoGroup, ClientSettings, FromAD);
            return retUser;
        }

        /// <summary>
        /// Cloning a User object explicitly.
        /// </summary>
        public User CloneUser() => Clone() as User;


        public static void ThrowIfNotValidUserId(string userIdCandidate)
        {
            // Null and empty ids are rejected before any character is checked.
            if (string.IsNullOrEmpty(userIdCandidate))
            {
                throw new UserIdNotValidException(userIdCandidate);
            }
            foreach (char c in userIdCandidate)
            {
                if (!isValidCharInUserId(c))
                {
                    throw new UserIdNotValidException(userIdCandidate);
                }
            }
        }

        private static bool isValidCharInUserId(char c)
        {
            // char.IsLetter and char.IsDigit accept Unicode letters and digits too. So 'user_1'
            // and 'müller-2' pass, while 'john.doe' fails on the dot.
            return char.IsLetter(c) || char.IsDigit(c) || c == '_' || c == '-';
        }
    }
}
