/*
 * Covers the versioned encrypted string format, the user config file and the OPC settings a
 * Controller stores.
 */
using System.Security.Cryptography;
using System.Text;

using CymeRel.Common;

namespace CymeRel.Tests;

public class SettingsTests
{
    [Fact]
    public void EncryptedStringsRoundTripAsV3AndLegacyV2IsRead()
    {
        using var home = new TestHome();
        var encrypted = EncryptedStringConverter.EncryptString("client secret");
        Assert.StartsWith("v3,", encrypted);
        Assert.Equal("client secret", EncryptedStringConverter.DecryptString(encrypted));

        // A v2 value is built by hand as v2, DES key, IV and cipher text, each part in Base64 and
        // joined by commas, with the text encrypted as UTF-16; DecryptString must still read it.
        using var des = DES.Create();
        var bytes = Encoding.Unicode.GetBytes("legacy value");
        var data = des.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
        var legacy = string.Join(",", "v2", Convert.ToBase64String(des.Key), Convert.ToBase64String(des.IV), Convert.ToBase64String(data));
        Assert.Equal("legacy value", EncryptedStringConverter.DecryptString(legacy));
    }

    /// <summary>
    /// A v3 value whose data EncryptString did not produce and a value with an unknown version are
    /// both expected to read as an empty string rather than throw.
    /// </summary>
    [Theory]
    [InlineData("v3,AAECAwQFBgcICQoLDA0ODw==")]
    [InlineData("v9,AAEC")]
    public void ForeignValuesReadAsEmpty(string value)
    {
        using var home = new TestHome();
        Assert.Equal("", EncryptedStringConverter.DecryptString(value));
    }

    [Fact]
    public void UserConfigKeepsProjectsAndNeverHoldsSecretInPlainText()
    {
        using var home = new TestHome();
        home.WriteConfig(c =>
        {
            c.VeldalinClientSecret = "client-secret-value";
            c.Projects.Add(new ProjectConfig { ConfigurationName = "Saved", OpcProjectID = 7, VeldalinProjectID = "8", CompressFile = true });
        });

        var text = File.ReadAllText(Path.Combine(home.Path, ".config", Constants.CompanyName, Constants.ProductName, UserConfigManager.UserConfigFileName));
        // The file under the .config folder of the test HOME must not contain the secret, yet
        // reading it back through UserConfigManager must give the secret again.
        Assert.DoesNotContain("client-secret-value", text);
        var config = home.ConfigManager.Read()!;
        Assert.Equal("client-secret-value", (string)config.VeldalinClientSecret);
        Assert.Equal(new[] { "Saved" }, config.Projects.Select(p => p.ConfigurationName));
        Assert.True(config.Projects[0].CompressFile);
    }

    [Fact]
    public void OpcSettingsSavedInOneRunAreReadInTheNext()
    {
        using var home = new TestHome();
        new Controller().StoreOpcConfig("opc.example.com", "planner", "planner-pass");

        // A new Controller is expected to read the URL, user and password written through the
        // first one.
        var next = new Controller();

        Assert.Equal(("opc.example.com", "planner", "planner-pass"), (next.OpcUrl, next.OpcUser, next.OpcPassword));
    }
}
