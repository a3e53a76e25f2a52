/*
 * License data read from YAML. Valid only checks that a signature is present, so it means
 * "verified" once LicenseManager.Read has cleared the signature of any license that fails
 * checking.
 */
using System;
using System.Text.Json.Serialization;
using YamlDotNet.Core;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace CymeRel.Common;
public class License
{
    [YamlIgnore, JsonIgnore]
    public bool Valid { get => Signature.Length > 0; }
    public string Name { get; set; } = String.Empty;
    public string Email { get; set; } = String.Empty;
    public string Order { get; set; } = String.Empty;

    public DateTime Expiry { get; set; }

    [YamlMember(ScalarStyle = ScalarStyle.Literal)]
    public string Signature { get; set; } = String.Empty;
}
