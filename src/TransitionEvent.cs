/*
 * Enumerates the events that move the connector workflow from one State to the next. They run
 * roughly in workflow order: license checks, OPC configuration and data loading, company and
 * project setup, export, then import. The last group covers acknowledgements of messages, errors
 * and previews.
 */
namespace CymeRel
{
    public enum TransitionEvent
    {
        StartLicense,
        StartLicenseInvalid,
        StartVersionNotLicensed,
        StartTrialExpired,
        LicenseEntered,
        LicenseValidated,
        LicenseNotValidated,
        StartVeldalinAuthentication,
        OpcNotConfigured,
        OpcConfigurationNotValid,
        OpcConfigurationEntered,
        OpcAuthenticated,
        OpcDataLoaded,
        OpcDataLoadFailed,
        CompanyNotConfigured,
        CompanyNotValidated,
        CompanyConfigurationEntered,
        CompanyFailed,
        CompanyOk,
        ProjectOk,
        MessageOk,
        MessageCancel,
        StartProjectExport,
        OpcExportComplete,
        OpcExportFailed,
        VeldalinAuthenticated,
        VeldalinDataLoaded,
        ProjectAdded,
        ProjectConfigurationsPresent,
        ProjectConfigurationsAbsent,
        NewConfigurationSelected,
        ExportConfigurationSelected,
        RemoveConfigurationSelected,
        ImportComplete,
        ErrorOccurred,
        PreviewOk,
    }
}
