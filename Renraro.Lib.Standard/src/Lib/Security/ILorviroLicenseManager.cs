/*
 * Holds the current license, loads it from XML text or exports it as XML, and can clear it.
 */
using System;

using Renraro.Security;

namespace Renraro.Lib.Security
{
    public interface ILorviroLicenseManager
    {
        public ILorviroLicense License { get; }
        public void ClearLicense();
        public void LoadLicenseFromXml(String licenseXml);
        public String GetLicenseAsXml();
    }
}
