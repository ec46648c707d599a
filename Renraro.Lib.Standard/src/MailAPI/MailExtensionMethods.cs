/*
 * Turns a delimited string of addresses into a MimeKit address list, and checks single addresses
 * with MimeKit's parser. Neither method throws on null or blank input: ToAddressList returns an
 * empty list and IsValidEmailAddress returns false.
 */
using MimeKit;

namespace Renraro.MailAPI
{
    public static class MailExtensionMethods
    {
        public static InternetAddressList ToAddressList(this string addresses)
        {
            var addressList = new InternetAddressList();

            if (string.IsNullOrWhiteSpace(addresses))
            {
                return addressList;
            }

            // Semicolons and commas both separate entries, so "a; b,,c" yields three entries a, b
            // and c, and the empty piece between the commas is dropped by the check below.
            addresses = addresses.Replace(';', ',');
            var splitted = addresses.Split(new[] { ',' });

            foreach (var address in splitted)
            {
                var trimmed = address.Trim();
                if (!string.IsNullOrWhiteSpace(trimmed))
                {
                    addressList.Add(new MailboxAddress("", trimmed));
                }
            }

            return addressList;
        }

        /// <summary>
        /// Validates whether this is a valid email address using MimeKit's parser,
        /// rejecting addresses without a domain.
        /// </summary>
        public static bool IsValidEmailAddress(this string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return false;
            }

            // Cloning keeps the AllowAddressesWithoutDomain change off the shared
            // ParserOptions.Default instance.
            var parserOptions = ParserOptions.Default.Clone();
            parserOptions.AllowAddressesWithoutDomain = false;

            return MailboxAddress.TryParse(parserOptions, address, out _);
        }
    }
}
