/*
 * Keeps Veldalin tokens in memory and stores only the refresh token in Windows Credential Manager
 * under a fixed target name. The constructor loads the saved refresh token, Save stores it with an
 * empty user name, and Clear resets all three values and deletes the stored entry.
 */
using Meziantou.Framework.Win32;

namespace CymeRel.Veldalin {

    class Tokens {
        public const string ApplicationName = "Privotia.Opc.Veldalin";

        public string AccessToken { get; set; } = String.Empty;

        /// <summary>
        /// MinValue means no known expiry.
        /// </summary>
        public DateTime AccessTokenExpires { get; set; } = DateTime.MinValue;

        public string RefreshToken { get; set; } = String.Empty;

        public Tokens() {
            var credential = CredentialManager.ReadCredential(Tokens.ApplicationName);
            if (credential != null) {
               RefreshToken = credential.Password ?? String.Empty;
            }
        }

        public void Save() {
            CredentialManager.WriteCredential(Tokens.ApplicationName, "", RefreshToken, CredentialPersistence.Enterprise);
        }

        public void Clear() {
            AccessToken = String.Empty;
            AccessTokenExpires = DateTime.MinValue;
            RefreshToken = String.Empty;

            CredentialManager.DeleteCredential(Tokens.ApplicationName);
        }
    }
}
