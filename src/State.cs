namespace CymeRel
{
    /// <summary>
    /// States of the connector workflow, covering licensing, OPC and Veldalin authentication,
    /// configuration, export, import and message screens.
    /// </summary>
    public enum State
    {
        Ready,
        EnterLicense,
        TrialExpired,
        LicenseInvalid,
        VersionNotLicensed,
        ValidateLicense,
        LicenseValid,
        LicenseNotValid,
        OpcAuthentication,
        OpcConfiguration,
        OpcConfigurationNotValidMessage,
        VeldalinAuthentication,
        LoadOpcData,
        ProjectConfiguration,
        AddProjectConfiguration,
        SelectProjectConfiguration,
        OpcExport,
        LoadVeldalinData,
        ProjectAndBaselineExport,
        VeldalinImportAuthentication,
        VeldalinImport,
        ProjectExportDone,
        ExportFailedMessage,
        ErrorMessage,
        Quit,
    }
}
