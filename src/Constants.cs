/*
 * Shared fixed values: the trial length, the names used to locate per-user settings, web
 * addresses, the message shown after Veldalin sign-in, and the version and build date read from
 * the assembly at startup.
 */
using System;

using CymeRel.Common;

namespace CymeRel
{
  internal class Constants
  {
    /// <summary>
    /// Controller.TrialRemainingDays subtracts the whole days elapsed since the date held in the
    /// user config ID from this value.
    /// </summary>
    public const int TrialDays = 21;

    public const string CompanyName = "Privotia";
    public const string ProductName = "OpcCymeRel";
    public const string BugsnagApiKey = "YOUR_BUGSNAG_API_KEY";

    public const string SupportUrl = "https://www.privotia.com/opc-cymerel/";
    public const string PurchaseUrl = "https://www.privotia.com/opc-cymerel/purchase/";
    public const string DownloadUrlPrefix = "https://www.privotia.com/downloads/opc-cymerel";
    public const string VeldalinAuthenticationSuccessMessage = "Please close this window and return to the OPC CymeRel.";

    public static readonly Version Version = typeof(Constants).Assembly.GetName().Version!;
    /// <summary>
    /// Read once when the class is first used; Controller.Start compares a stored license's expiry
    /// to it to detect a build newer than the license covers.
    /// </summary>
    public static readonly DateTime BuildDate = BuildDateHelper.GetBuildDate();

    /// <summary>
    /// These are passed through EncryptedStringConverter.DecryptString before use as the default
    /// Veldalin client credentials.
    /// </summary>
    public const string DefaultVeldalinClientID = "v2,DWkPvmv+mB0=,3nUZ7xMCpvc=,lGVcv8VyGUYOwhTpche7f3h8Z/Nklp8RtQ+OvXRxKPyu6p/904/EkU/Cn/lCT8Y4G6OdSTAjXJTegyX4gdTM1IS39dr/NTsFGvRQG76jqo3BPucE/2pNMRXaACjEseE0HlFn0KLRQ8/u+Vv7ELf+voxAUjfb5wKZkU3uwSEwSo7d/2qulYZzBA==";
    public const string DefaultVeldalinClientSecret = "v2,r4LPCpEYSvU=,tAfHymx5W5c=,5V6RWUU7Yy0egZXHt2d9xGx6UyeA+AD6vZhjVXFHFxCXVek6lETsyfu6PzJ8hogewMvPXUBi2zg2XYjAJC7E/2yEfZUkN6gzw9nD58zbEz1TVXRr58zmcw61KGOKR6ULN1Fmw+ZpetdX2OpfGn74Xje2HBHy+TTT9zYMOzDPV6twJbYrKqu0Bw==";
  }
}
