namespace Renraro.Model
{
    /// <summary>
    /// The user's roles, carried as JSON in the RenraroUserTokenInfo claim of an access token.
    /// </summary>
    public class UserTokenInfo
    {
        public bool IsAdmin { get; set; }
        public bool IsSuper { get; set; }
    }
}
