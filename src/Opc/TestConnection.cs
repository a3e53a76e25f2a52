/*
 * Implements IConnection with fixed delays and no network calls: Authenticate sleeps five seconds
 * and succeeds, ExportProject creates an empty file, and LoadProjects appends two fixed projects
 * without clearing the list first.
 */
namespace CymeRel.Opc {
    class TestConnection : IConnection {
        public AuthenticationStatus Authenticate(string host, string username, string password) {
            System.Threading.Thread.Sleep(5000);
            return AuthenticationStatus.Success;
        }

        public bool ExportProject(ProjectConfig project, string filename) {
            System.Threading.Thread.Sleep(2000);
            // Close releases the file handle so the file can be reopened at once.
            File.Create(filename).Close();
            return true;
        }

        public bool LoadProjects(List<Project> projects) {
            System.Threading.Thread.Sleep(2000);
            projects.Add(new Project {
                ID = 1,
                WorkspaceID = 1,
                Name = "Test Project 1"
            });
            projects.Add(new Project {
                ID = 2,
                WorkspaceID = 1,
                Name = "Test Project 2"
            });
            return true;
        }
    }
}
