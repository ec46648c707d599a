/*
 * Message-only exception, thrown when an embedded resource stream cannot be found.
 */
using System;

namespace Renraro.MailTemplateHandling
{
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string message) : base(message)
        {
        }
    }
}
