/*
 * Operations a connection provides: authenticating against a host and reporting which kind of
 * problem occurred, loading projects into a caller's list, and exporting one project to a file.
 */
using CymeRel.Common;

namespace CymeRel.Opc;

enum AuthenticationStatus
{
    Success,
    RequestProblem,
    CredentialsProblem,
    ResponseProblem,
    HostUriProblem
}

internal interface IConnection
{
    public AuthenticationStatus Authenticate(string host, string username, string password);
    public bool LoadProjects(List<Project> projects);
    public bool ExportProject(ProjectConfig project, string filename);
}
