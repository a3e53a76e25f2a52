namespace CymeRel
{
    /// <summary>
    /// One saved pairing of an OPC project with a Veldalin project, with its export choices.
    /// </summary>
    public class ProjectConfig
    {
        public string ConfigurationName { get; set; } = String.Empty;
        public int OpcProjectID { get; set; }
        public int OpcWorkspaceID { get; set; }
        public string OpcProjectName { get; set; } = String.Empty;
        public string VeldalinCompanyID { get; set; } = String.Empty;
        public string VeldalinCompanyName { get; set; } = String.Empty;
        public string VeldalinProjectID { get; set; } = String.Empty;
        public string VeldalinProjectName { get; set; } = String.Empty;
        public bool IncludeBaseline { get; set; }
        public bool CompressFile { get; set; }
    }
}
