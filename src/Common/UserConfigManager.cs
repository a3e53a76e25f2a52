/*
 * Saves and loads the user configuration as UserConfig.json, by default in a company and product
 * subfolder of the roaming application data folder. Both directions register
 * EncryptedStringConverter, so EncryptedString values are DPAPI-protected on disk and readable
 * only by the same Windows user.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CymeRel.Common;
public class UserConfigManager
{
    public static readonly string UserConfigFileName = "UserConfig.json";

    private readonly string _company;
    private readonly string _product;

    public UserConfigManager(string company, string product)
    {
        _company = company;
        _product = product;
    }

    public void Write(UserConfig config)
    {
        Write(ConfigDirectory(), config);
    }

    public void Write(string directory, UserConfig config)
    {
        // Creates any missing parent folders and leaves an existing directory as it is.
        Directory.CreateDirectory(directory);
        // File.Create truncates any existing file, so each write replaces the whole configuration.
        using var createStream = File.Create(Path.Combine(directory, UserConfigFileName));
        var options = new JsonSerializerOptions { WriteIndented = true, Converters = { new EncryptedStringConverter() } };
        JsonSerializer.Serialize(createStream, config, options);
    }
    
    public UserConfig? Read()
    {
        return Read(ConfigDirectory());
    }

    public UserConfig? Read(string directory)
    {
        var filename = Path.Combine(directory, UserConfigFileName);
        if (File.Exists(filename))
        {
            using var openStream = File.OpenRead(filename);
            var options = new JsonSerializerOptions { Converters = { new EncryptedStringConverter() }};
            return JsonSerializer.Deserialize<UserConfig>(openStream, options);
        }
        // A missing file yields default settings, while a file holding JSON null returns null.
        return new UserConfig();
    }

    private string ConfigDirectory()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _company, _product);
    }
}
