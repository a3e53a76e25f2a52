using System;
using System.Collections.Generic;

namespace CymeRel.Common;

/// <summary>
/// The settings kept in UserConfig.json. The ID holds the time of the first start, from which the
/// trial is counted. Empty hosts and client credentials mean the built-in defaults.
/// </summary>
public class UserConfig
{
    public Guid ID { get; set; } = new DateTimeGuid().Guid;
    public License? License { get; set; }
    public DateTime NextUpdateCheck { get; set; }
    public string OpcUrl { get; set; } = String.Empty;
    public List<ProjectConfig> Projects { get; set; } = new List<ProjectConfig>();
    public string VeldalinUserEmail { get; set; } = String.Empty;
    public string VeldalinLoginHost { get; set; } = String.Empty;
    public string VeldalinApiHost { get; set; } = String.Empty;
    public EncryptedString VeldalinClientID { get; set; } = String.Empty;
    public EncryptedString VeldalinClientSecret { get; set; } = String.Empty;
}
