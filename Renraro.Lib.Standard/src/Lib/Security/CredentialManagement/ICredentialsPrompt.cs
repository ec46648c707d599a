/*
 * Defines a dialog result enum and an internal, disposable contract for a credential prompt. Its
 * properties hold the title, message, user name and a password in plain or SecureString form, plus
 * save-box options, and ShowDialog displays it with or without an owner window handle.
 */
using System;

namespace Renraro.Lib.Security.CredentialManagement
{
    public enum DialogResult
    {
        /// <summary>
        /// None is 0, so a default DialogResult value means no choice was made.
        /// </summary>
        None = 0,
        OK = 1,
        Cancel = 2,
    }

    /// <summary>
    /// Standard interface for Credential Windows
    /// </summary>
    internal interface ICredentialsPrompt : IDisposable
    {
        string Username { get; set; }
        string Password { get; set; }
        System.Security.SecureString SecurePassword { get; set; }
        string Title { get; set; }
        string Message { get; set; }
        bool SaveChecked { get; set; }
        bool GenericCredentials { get; set; }
        bool ShowSaveCheckBox { get; set; }
        int ErrorCode { get; set; }
        DialogResult ShowDialog();
        DialogResult ShowDialog(IntPtr owner);
    }
}
