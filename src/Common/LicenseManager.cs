/*
 * Parses license YAML and checks its RSA signature against an embedded public key. Read
 * deserializes the text and verifies it with ValidateLicense, blanking Signature on failure so
 * that License.Valid becomes false. YAML errors are reported through Program.Notifier with the raw
 * text attached, and Read then returns null.
 */
using System.Security.Cryptography;
using System.Text;
using YamlDotNet.Core;
using YamlDotNet.Serialization;

namespace CymeRel.Common;
class LicenseManager
{
    private const string PublicKey = "<RSAKeyValue><Modulus>jv7qk66bl/Kvf0Je4AVSkKwdIr1TkJS1/LY6JQuNFHtjVli9yxLS0AJYlfyzl2e2zjWG6Gto7BNEtKOhTasEFjE/rDr1MZpt6AWEzDpiKcpgVZE82tOWxtWodiPY/lzqGph5lr9t8GdGf6p40IilDYHbsn6VCL062AFR8t6UU7U=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    public License? Read(string text)
    {
        try
        {
            var deserializer = new DeserializerBuilder()
                .Build();
            var license = deserializer.Deserialize<License>(text);
            if (!ValidateLicense(license))
            {
                license.Signature = "";
            }
            return license;
        }
        catch (YamlException e)
        {
            Dictionary<string, string> metadata = new Dictionary<string, string>();
            metadata.Add("license", text);

            Program.Notifier.Notify(e, metadata);
            return null;
        }
    }

    public bool ValidateLicense(License license)
    {
        using var rsa = new RSACryptoServiceProvider();

        rsa.FromXmlString(PublicKey);

        // A signature that is not base64 throws FormatException, which Read does not catch.
        var decodedSignature = Convert.FromBase64String(license.Signature);

        return rsa.VerifyData(GetLicenseBytes(license), SHA256.Create(), decodedSignature);
    } 

    private byte[] GetLicenseBytes(License license)
    {
        // Fields are joined with no separator: Name "A", Email "b" and Order "1" give "Ab1"
        // followed by the expiry text. The signer must build the same UTF-16 bytes.
        string material = license.Name + license.Email + license.Order + license.Expiry.ToString("yyyy-MM-dd HH:mm:ss");
        return new UnicodeEncoding().GetBytes(material);
    }
}
