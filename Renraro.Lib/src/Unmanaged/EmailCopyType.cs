namespace Renraro.Unmanaged {


    #region Enums ..

    /// <summary>
    /// Specifies the type of copy to use when copying email messages.
    /// </summary>
    internal enum EmailCopyType {
        /// <summary>
        /// Original is the message itself; the others name the recipient role of a copy.
        /// </summary>
        Original,
        To,
        CC,
        BCC
    }

    #endregion
}
