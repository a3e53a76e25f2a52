// Stand-in for the services OPC CymeRel talks to and that can't be reached here: Oracle Primavera
// Cloud (sign-in, workspaces, projects, baselines, the P6 XML export job and its download), the
// Veldalin sign-in (OAuth 2 authorize and token) and API (user, companies, projects, schedule
// upload and summary), and the download site's version check and setup file. Everything it
// answers is computed from data.json and the requests; state is kept in memory.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

// The endpoints share the in-memory dictionaries below. Tokens issued by a sign-in endpoint are
// looked up by the API endpoints. An export job is created by one call, finished by polling its
// status and read by the download. Uploads are stored by project ID and read back by the schedule
// summary.
var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))!;
var opc = data["opc"]!;
var veldalin = data["veldalin"]!;

var opcTokens = new ConcurrentDictionary<string, JsonNode>();          // access token -> account
var opcJobs = new ConcurrentDictionary<int, Job>();
var codes = new ConcurrentDictionary<string, (string ClientID, string Login)>();
var refreshTokens = new ConcurrentDictionary<string, (string ClientID, string Login)>();
var veldalinTokens = new ConcurrentDictionary<string, string>();       // access token -> login
var uploads = new ConcurrentDictionary<string, Upload>();             // project id -> last upload
var nextJobID = 9000;

string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
IEnumerable<JsonNode> Items(JsonNode? node) => node!.AsArray().Select(n => n!);
JsonNode? OpcProject(int id) => Items(opc["projects"]).FirstOrDefault(p => (int)p["projectId"]! == id);
JsonNode? VeldalinUser(string login) => Items(veldalin["users"]).FirstOrDefault(u => (string)u["login"]! == login);

// OPC: every /api call needs the bearer token and the headers handed out with it.
JsonNode? OpcAccount(HttpRequest request)
{
    var authorization = request.Headers.Authorization.ToString();
    if (!authorization.StartsWith("Bearer ") || !opcTokens.TryGetValue(authorization[7..], out var account)) return null;
    return request.Headers["x-prime-tenant-code"] == (string)account["tenant"]! ? account : null;
}

app.MapPost("/primediscovery/apitoken/request", (HttpRequest request) =>
{
    var authorization = request.Headers.Authorization.ToString();
    if (!authorization.StartsWith("Basic ")) return Results.Unauthorized();
    var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization[6..])).Split(':', 2);
    var account = Items(opc["accounts"]).FirstOrDefault(a => (string)a["user"]! == credentials[0] && (string)a["password"]! == credentials[1]);
    if (account == null) return Results.Unauthorized();
    var token = NewToken();
    opcTokens[token] = account;
    return Results.Json(new
    {
        access_token = token,
        requestHeaders = new Dictionary<string, string> { ["x-prime-tenant-code"] = (string)account["tenant"]!, ["x-prime-identity-app"] = "cymerel" },
    });
});

app.MapGet("/api/restapi/workspace", (HttpRequest request) =>
{
    var account = OpcAccount(request);
    if (account == null) return Results.Unauthorized();
    var allowed = Items(account["workspaces"]).Select(w => (int)w!).ToHashSet();
    return Results.Json(Items(opc["workspaces"]).Where(w => allowed.Contains((int)w["workspaceId"]!)));
});

app.MapGet("/api/restapi/project/workspace/{id:int}", (HttpRequest request, int id) =>
{
    var account = OpcAccount(request);
    if (account == null) return Results.Unauthorized();
    if (!Items(account["workspaces"]).Any(w => (int)w! == id)) return Results.NotFound();
    return Results.Json(Items(opc["projects"]).Where(p => (int)p["workspaceId"]! == id).Select(p => new
    {
        projectId = (int)p["projectId"]!,
        workspaceId = (int)p["workspaceId"]!,
        projectName = (string)p["projectName"]!,
    }));
});

app.MapGet("/api/restapi/action/baseline/project/{id:int}", (HttpRequest request, int id) =>
{
    if (OpcAccount(request) == null) return Results.Unauthorized();
    var project = OpcProject(id);
    return project == null ? Results.NotFound() : Results.Json(project["baselines"]);
});

app.MapPost("/api/restapi/action/exportP6xml", async (HttpRequest request) =>
{
    if (OpcAccount(request) == null) return Results.Unauthorized();
    var body = (await JsonNode.ParseAsync(request.Body))!;
    var info = body["projectsInfo"]![0]!;
    var project = OpcProject((int)info["projectId"]!);
    if (project == null || (int)project["workspaceId"]! != (int)body["workspaceId"]!) return Results.BadRequest();
    var baselineID = (int?)info["baselineProjectInfo"]?[0]?["projectBaselineId"];
    var job = new Job(project, Items(project["baselines"]).FirstOrDefault(b => (int)b["projectBaselineId"]! == baselineID), (bool)body["exportCompressedFile"]!);
    var jobID = Interlocked.Increment(ref nextJobID);
    opcJobs[jobID] = job;
    return Results.Json(new { jobId = jobID });
});

// A job is still running when it is first asked about.
app.MapGet("/api/restapi/action/jobStatus/{id:int}", (HttpRequest request, int id) =>
{
    if (OpcAccount(request) == null) return Results.Unauthorized();
    if (!opcJobs.TryGetValue(id, out var job)) return Results.NotFound();
    // The job does no work: from the second poll on it reports COMPLETED, and the download refuses
    // it until then.
    return Results.Json(new { jobId = id, jobStatus = Interlocked.Increment(ref job.Polls) > 1 ? "COMPLETED" : "RUNNING" });
});

app.MapGet("/api/restapi/action/download/job/{id:int}", (HttpRequest request, int id) =>
{
    if (OpcAccount(request) == null) return Results.Unauthorized();
    if (!opcJobs.TryGetValue(id, out var job) || job.Polls < 2) return Results.NotFound();
    if ((bool?)job.Project["downloadFails"] == true) return Results.StatusCode(500);
    XNamespace ns = "http://xmlns.oracle.com/Primavera/P6/V23.12/API/BusinessObjects";
    var document = new XDocument(new XElement(ns + "APIBusinessObjects",
        new XElement(ns + "Project",
            new XElement(ns + "Id", (int)job.Project["projectId"]!),
            new XElement(ns + "Name", (string)job.Project["projectName"]!),
            new XElement(ns + "DataDate", (string)job.Project["dataDate"]!)),
        job.Baseline == null ? null : new XElement(ns + "Project",
            new XElement(ns + "Id", (int)job.Baseline["projectBaselineId"]!),
            new XElement(ns + "Name", (string)job.Baseline["name"]!),
            new XElement(ns + "DataDate", (string)job.Project["dataDate"]!))));
    var xml = Encoding.UTF8.GetBytes(document.ToString());
    if (!job.Compressed) return Results.Bytes(xml, "application/xml");
    using var zipped = new MemoryStream();
    using (var archive = new ZipArchive(zipped, ZipArchiveMode.Create, true))
    using (var entry = archive.CreateEntry("export.xml").Open())
        entry.Write(xml);
    return Results.Bytes(zipped.ToArray(), "application/zip");
});

// Veldalin sign-in. The authorize page signs in the user named by login (what the user types on
// the real page), else the first user of the data, and sends the browser back with a one-time code.
app.MapGet("/oauth/authorize", (string? response_type, string? client_id, string? redirect_uri, string? login) =>
{
    if (response_type != "code" || string.IsNullOrEmpty(client_id) || redirect_uri == null) return Results.BadRequest();
    var user = login == null ? Items(veldalin["users"]).First() : VeldalinUser(login);
    if (user == null) return Results.Unauthorized();
    var code = NewToken();
    codes[code] = (client_id, (string)user["login"]!);
    // A state parameter sent by the client is not bound here and is not returned with the code,
    // though OAuth 2 requires the authorization server to return it when the request carried one.
    return Results.Redirect(redirect_uri + "?code=" + code);
});

app.MapPost("/oauth/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string clientID = form["client_id"].ToString(), clientSecret = form["client_secret"].ToString();
    if (clientID.Length == 0 || clientSecret.Length == 0) return Results.Unauthorized();
    (string ClientID, string Login) grant = default;
    var redeemed = form["grant_type"].ToString() switch
    {
        "authorization_code" => codes.TryRemove(form["code"].ToString(), out grant),
        "refresh_token" => refreshTokens.TryRemove(form["refresh_token"].ToString(), out grant),
        _ => false,
    };
    if (!redeemed || grant.ClientID != clientID) return Results.BadRequest(new { error = "invalid_grant" });
    string accessToken = NewToken(), refreshToken = NewToken();
    veldalinTokens[accessToken] = grant.Login;
    refreshTokens[refreshToken] = grant;
    // Access tokens here never expire, though the response reports a lifetime of 7200 seconds.
    // Each refresh removes the refresh token it used and issues a new one.
    return Results.Json(new { access_token = accessToken, token_type = "Bearer", expires_in = 7200, refresh_token = refreshToken });
});

// Veldalin API: the bearer token names the user; company-scoped calls also need the company header.
JsonNode? VeldalinAccount(HttpRequest request)
{
    var authorization = request.Headers.Authorization.ToString();
    return authorization.StartsWith("Bearer ") && veldalinTokens.TryGetValue(authorization[7..], out var login) ? VeldalinUser(login) : null;
}

JsonNode? UserCompany(JsonNode user, string id) =>
    Items(user["companies"]).Any(c => (string)c! == id) ? Items(veldalin["companies"]).First(c => (string)c["id"]! == id) : null;

JsonNode? CompanyProject(HttpRequest request, string projectID)
{
    var user = VeldalinAccount(request);
    var company = user == null ? null : UserCompany(user, request.Headers["Veldalin-Company-Id"].ToString());
    return company == null ? null : Items(company["projects"]).FirstOrDefault(p => (string)p["id"]! == projectID);
}

app.MapGet("/rest/v1.0/me", (HttpRequest request) =>
{
    var user = VeldalinAccount(request);
    return user == null ? Results.Unauthorized() : Results.Json(new { login = (string)user["login"]! });
});

app.MapGet("/rest/v1.0/companies", (HttpRequest request) =>
{
    var user = VeldalinAccount(request);
    if (user == null) return Results.Unauthorized();
    return Results.Json(Items(user["companies"]).Select(id => UserCompany(user, (string)id!)).Select(c => new { id = c!["id"], name = c["name"] }));
});

app.MapGet("/rest/v1.0/companies/{id}/projects", (HttpRequest request, string id) =>
{
    var user = VeldalinAccount(request);
    if (user == null) return Results.Unauthorized();
    var company = UserCompany(user, id);
    if (company == null || request.Headers["Veldalin-Company-Id"] != id) return Results.Forbid();
    return Results.Json(company["projects"]);
});

app.MapPut("/rest/v1.0/schedule_integration", async (HttpRequest request, string project_id) =>
{
    if (CompanyProject(request, project_id) == null) return Results.NotFound();
    var file = (await request.ReadFormAsync()).Files["schedule_integration[file]"];
    if (file == null) return Results.BadRequest();
    using var content = new MemoryStream();
    await file.CopyToAsync(content);
    var upload = new Upload(file.FileName, content.ToArray(), DateTimeOffset.UtcNow, DataDate(content.ToArray()));
    uploads[project_id] = upload;
    return Results.Json(new { project_id, file_name = upload.FileName, uploaded_at = upload.UploadedAt });
});

app.MapGet("/rest/v1.0/projects/{id}/schedule", (HttpRequest request, string id) =>
{
    if (CompanyProject(request, id) == null) return Results.Forbid();
    if (!uploads.TryGetValue(id, out var upload)) return Results.NotFound();
    return Results.Json(new { file_name = upload.FileName, size = upload.Content.Length, uploaded_at = upload.UploadedAt, data_date = upload.DataDate });
});

// The download site.
app.MapGet("/downloads/opc-cymerel/version.txt", () => Results.Text((string)data["downloads"]!["version"]!));

app.MapGet("/downloads/opc-cymerel/setup.zip", () =>
{
    using var zipped = new MemoryStream();
    using (var archive = new ZipArchive(zipped, ZipArchiveMode.Create, true))
    using (var entry = new StreamWriter(archive.CreateEntry("README.txt").Open()))
        entry.Write("OPC CymeRel " + (string)data["downloads"]!["version"]!);
    return Results.Bytes(zipped.ToArray(), "application/zip", "setup.zip");
});

app.Run();

// The data date of the first project in an uploaded P6 XML file, zipped or not.
static string? DataDate(byte[] content)
{
    try
    {
        Stream stream = new MemoryStream(content);
        if (content.Length > 1 && content[0] == 'P' && content[1] == 'K')
            stream = new ZipArchive(stream).Entries[0].Open();
        var project = XDocument.Load(stream).Descendants().First(e => e.Name.LocalName == "Project");
        return project.Elements().FirstOrDefault(e => e.Name.LocalName == "DataDate")?.Value;
    }
    catch (Exception)
    {
        return null;
    }
}

class Job(JsonNode project, JsonNode? baseline, bool compressed)
{
    public JsonNode Project { get; } = project;
    public JsonNode? Baseline { get; } = baseline;
    public bool Compressed { get; } = compressed;
    public int Polls;
}

record Upload(string FileName, byte[] Content, DateTimeOffset UploadedAt, string? DataDate);
