/*
 * Project row built by Data.LoadProjects from the API's id and name.
 */
namespace CymeRel.Veldalin
{
    public class Project
    {
        public string ID { get; set; } = String.Empty;

        public string Name { get; set; } = String.Empty;
    }
}
