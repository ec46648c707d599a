/*
 * Holds a user's stored password data and expiry flags, and one password requirement failure with
 * its kind and message.
 */
using System;
using System.Security.Cryptography;
using Renraro.Model;

namespace Renraro.PasswordUtil
{
   public class UserCredentials
   {
      public string UserId { get; set; }
      public HashedPassword HashedPassword { get; set; }
      /// <summary>
      /// This one is a plain string, unlike the current HashedPassword.
      /// </summary>
      public string OldHashedPassword { get; set; }
      public DateTimeOffset PasswordLastChanged { get; set; }
      public bool ChangePasswordRequired { get; set; }
      public bool PasswordNeverExpires { get; set; }
   }

   public class PasswordRequirementError
   {
      public PasswordValidateExceptionKind Kind { get; set; }
      public string Message { get; set; }
   }
}
