namespace Renraro.Model
{
    /// <summary>
    /// Kinds of e-mail sent from templates. ResetPassword and RegisterUser are the older kinds sent by
    /// the organization-user e-mail job; their default templates have their own names.
    /// </summary>
    public enum MailTemplateKind
    {
        ResetPassword,
        RegisterUser,
        AccountActivate,
        AccountResetPassword,
        MultifactorAuthenticationPasscode,
        MultifactorAuthenticationSetup
    }
}
