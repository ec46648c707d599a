/*
 * Checks an address by constructing System.Net.Mail.MailAddress and reporting whether that threw,
 * so null, empty and malformed input all give false.
 */
using System.Net.Mail;

namespace Renraro.MailAPI
{
    public static class MailUtil
    {
        public static bool IsEmailValid(string emailAddress)
        {
            bool isAddressValid = false;

            try
            {
                var valid = new MailAddress(emailAddress);

                isAddressValid = true;
            }
            catch
            {
                // Do nothing
            }

            return isAddressValid;
        }
    }
}
