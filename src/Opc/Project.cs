namespace CymeRel.Opc {
    /// <summary>
    /// The Workspace ID is not exposed to user or stored in configuration;
    /// however, we keep it here for simplicity (saves some retrieval and
    /// possibly, inconvenience by the user if they were published across multiple
    /// workspaces)
    /// </summary>
    public class Project {
        /// <summary>
        /// ID and WorkspaceID are both needed to request an export.
        /// </summary>
        public int ID { get; set; }
        public int WorkspaceID { get; set; }
        public string Name { get; set; } = String.Empty;
    }
}
