// Stand-in for the Meziantou.Framework.Win32.CredentialManager package, which needs the Windows
// credential store. Each target's user name and password are kept in a file of their own in the
// user's local application data folder, protected for the current user, so what one run saves the
// next run reads.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Meziantou.Framework.Win32
{
    public enum CredentialPersistence
    {
        Enterprise = 3,
    }

    public sealed class Credential
    {
        public Credential(string? userName, string? password)
        {
            UserName = userName;
            Password = password;
        }

        public string? UserName { get; }

        public string? Password { get; }
    }

    public static class CredentialManager
    {
        private static string PathOf(string applicationName)
        {
            var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CredentialManager");
            Directory.CreateDirectory(directory);
            return Path.Combine(directory, Convert.ToBase64String(Encoding.UTF8.GetBytes(applicationName)).Replace('/', '_'));
        }

        public static Credential? ReadCredential(string applicationName)
        {
            var path = PathOf(applicationName);
            if (!File.Exists(path))
            {
                return null;
            }
            var bytes = ProtectedData.Unprotect(File.ReadAllBytes(path), null, DataProtectionScope.CurrentUser);
            var parts = Encoding.UTF8.GetString(bytes).Split('\n');
            return new Credential(Decode(parts[0]), Decode(parts[1]));
        }

        public static void WriteCredential(string applicationName, string userName, string secret, CredentialPersistence persistence)
        {
            var text = Convert.ToBase64String(Encoding.UTF8.GetBytes(userName ?? "")) + "\n" + Convert.ToBase64String(Encoding.UTF8.GetBytes(secret ?? ""));
            File.WriteAllBytes(PathOf(applicationName), ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser));
        }

        public static void DeleteCredential(string applicationName)
        {
            File.Delete(PathOf(applicationName));
        }

        private static string Decode(string value)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
