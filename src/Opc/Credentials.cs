/*
 * Loads and stores one login in Windows Credential Manager under a fixed target name. The
 * constructor reads any saved entry, using empty strings when there is none. Save writes the user
 * and password with enterprise persistence.
 */
using Meziantou.Framework.Win32;

namespace CymeRel.Opc {

    class Credentials {
        public const string ApplicationName = "Privotia.Opc";

        public string User { get; set; } = String.Empty;
        public string Password { get; set; } = String.Empty;

        public Credentials() {
            var credential = CredentialManager.ReadCredential(Credentials.ApplicationName);
            if (credential != null) {
               User = credential.UserName ?? String.Empty;
               Password = credential.Password ?? String.Empty;
            }
        }

        public void Save() {
            CredentialManager.WriteCredential(Credentials.ApplicationName, this.User, this.Password, CredentialPersistence.Enterprise);
        }
    }
}
