namespace PCConfigUtilityViewModel
{
    using System.Linq;
    using BNCModel.Utilities;

    /// <summary>
    /// Passkey rules of the Wi-Fi securities. The security text, as the security lists and the
    /// scan list give it (e.g. "None", "WEP", "WPA2-AES", "WPA-Auto"), picks the rule.
    /// </summary>
    public class BNCWiFiSecurityValidator
    {
        /// <summary>
        /// Checks the passkey against the rule of the security.
        /// </summary>
        /// <param name="security">security text of the network</param>
        /// <param name="passkey">passkey entered</param>
        /// <returns>true when the passkey fits the security</returns>
        public bool GetSecurityFromIndexAndValidatePasskey(string security, string passkey)
        {
            // No security known (no network selected) accepts nothing.
            if (string.IsNullOrEmpty(security))
            {
                return false;
            }

            // An open network needs no passkey.
            if (security == Constants.None || security == Constants.NONE)
            {
                return true;
            }

            if (string.IsNullOrEmpty(passkey))
            {
                return false;
            }

            // WEP keys are 5 or 13 characters, or 10 or 26 hexadecimal digits.
            if (security.Contains(Constants.WEP))
            {
                return passkey.Length == 5 || passkey.Length == 13
                    || ((passkey.Length == 10 || passkey.Length == 26) && IsHexadecimal(passkey));
            }

            // WPA and WPA2 take a passphrase of 8 to 63 printable ASCII characters, or 64
            // hexadecimal digits.
            return (passkey.Length >= 8 && passkey.Length <= 63 && passkey.All(c => c >= ' ' && c <= '~'))
                || (passkey.Length == 64 && IsHexadecimal(passkey));
        }

        private static bool IsHexadecimal(string text)
        {
            return text.All(c => (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'));
        }
    }
}
