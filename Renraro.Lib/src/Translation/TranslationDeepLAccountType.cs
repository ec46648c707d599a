namespace Renraro.Translation {

    /// <summary>
    /// Specifies the type of DeepL account to use for translation services.
    /// </summary>
    /// <remarks>Use this enumeration to determine whether the application should interact with the DeepL
    /// API using a free or professional account. The selected account type affects available features, usage limits, and
    /// API endpoints. This value is typically used when configuring DeepL integration to ensure that requests are sent
    /// to the correct service based on the user's subscription.</remarks>
    public enum TranslationDeepLAccountType {
        /// <summary>
        /// The account type decides which DeepL endpoint and limits apply, so it must match the key
        /// in use. DeepLFreeAccount is the default value, being first.
        /// </summary>
        DeepLFreeAccount,
        DeepLProAccount
    }

} // end of Translation namespace
