/*
 * Stores strings for System.Text.Json in a form only the same Windows user can read back. Writing
 * protects the UTF-16 bytes with DPAPI under the CurrentUser scope and emits "v3,<base64>".
 * Reading accepts that form or an older "v2" form that carries its own DES key and IV. Empty or
 * unrecognised input reads back as an empty string.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CymeRel.Common;

public class EncryptedStringConverter : JsonConverter<EncryptedString>
{
    private const string Version = "v3";
    private const string LegacyVersion = "v2";

    public override EncryptedString Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null token gives a null string here, which DecryptString turns into an empty
        // value.
        return DecryptString(reader.GetString());
    }

    public override void Write(Utf8JsonWriter writer, EncryptedString value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(EncryptString(value));
    }

    public static string EncryptString(string value)
    {
        if (value == null || value.Length == 0)
        {
            return "";
        }
        byte[] valueBytes = Encoding.Unicode.GetBytes(value);
        byte[] encryptedBytes = ProtectedData.Protect(valueBytes, null, DataProtectionScope.CurrentUser);
        return string.Join(",", Version, Convert.ToBase64String(encryptedBytes));
    }

    public static string DecryptString(string value)
    {
        if (value == null || value.Length == 0)
        {
            return "";
        }
        string[] parts = value.Split(",");
        // Base64 contains no commas, so a value from EncryptString splits into exactly two parts:
        // "v3,QUJD" gives ["v3","QUJD"].
        if (parts[0] == Version && parts.Length == 2)
        {
            try
            {
                byte[] protectedBytes = Convert.FromBase64String(parts[1]);
                byte[] plainBytes = ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(plainBytes);
            }
            catch (CryptographicException)
            {
                // A blob protected by another user or on another machine fails to unprotect and
                // reads as empty instead of throwing.
                return "";
            }
        }
        if (parts[0] != LegacyVersion || parts.Length != 4)
        {
            return "";
        }
        // Legacy values hold the key, IV and ciphertext as base64 in parts 1 to 3; unlike the v3
        // path, exceptions here reach the caller.
        DES provider = DES.Create();
        provider.Key = Convert.FromBase64String(parts[1]);
        provider.IV = Convert.FromBase64String(parts[2]);
        ICryptoTransform decryptor = provider.CreateDecryptor();
        byte[] encryptedBytes = Convert.FromBase64String(parts[3]);
        byte[] valueBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
        return Encoding.Unicode.GetString(valueBytes);
    }
}
