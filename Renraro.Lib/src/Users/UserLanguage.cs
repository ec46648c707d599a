/*
 * Links a user id to a language with an order value and permissions. These are set once through
 * CreateUserLanguage and copied by Clone, and the private setters make init the only place they
 * change.
 */
namespace Renraro.Users
{
    public class UserLanguage
    {

        public string UserId { get; private set; }

        public string Language { get; private set; }

        /// <summary>
        /// Order is stored unchecked, so any int, including a negative one, is kept.
        /// </summary>
        public int Order { get; private set; }

        public LanguagePermission Permissions { get; private set; }

        private void init(string userId, string language, int order, LanguagePermission permissions)
        {
            UserId = userId;
            Language = language;
            Order = order;
            Permissions = permissions;
        }

        public static UserLanguage CreateUserLanguage(string userId, string language, int order, LanguagePermission permissions)
        {
            UserLanguage userLanguage = new UserLanguage();
            userLanguage.init(userId, language, order, permissions);
            return userLanguage;
        }

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Builds a new instance and passes the same four values through init, the only setter
            // path.
            var newUserLanguage = new UserLanguage();
            newUserLanguage.init(UserId, Language, Order, Permissions);
            return newUserLanguage;
        }

        /// <summary>
        /// Public clone method, explicitly implementing the UserLanguage method.
        /// </summary>
        /// <returns></returns>
        public UserLanguage CloneUserLanguage() => Clone() as UserLanguage;


    }
}
