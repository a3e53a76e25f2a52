namespace CymeRel.Veldalin
{
    /// <summary>
    /// A company the user can reach. Its projects are loaded through LoadProjects on first read and
    /// then kept.
    /// </summary>
    public class Company
    {
        private List<Project>? _projects;

        public string ID { get; set; } = String.Empty;

        public string Name { get; set; } = String.Empty;

        public Func<Company, List<Project>>? LoadProjects { get; set; }

        public List<Project> Projects {
            get {
                if (_projects == null) {
                    _projects = LoadProjects == null ? new List<Project>() : LoadProjects(this);
                }
                return _projects;
            }
        }
    }
}
