/*
 * Talks to a remote REST API over HTTPS with synchronous sends. Authenticate posts Basic
 * credentials and stores the returned bearer token and extra request headers in fields.
 * LoadProjects, LoadBaselines and ExportProject build their clients from those fields through
 * CreateRequestClient, so Authenticate must succeed first. JSON requests go through GetNode, which
 * reports failures to Program.Notifier and returns null, and turns 404 and 204 into an empty
 * array. ExportProject starts an export job, polls its status with growing sleeps, then streams
 * the finished file to disk.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CymeRel.Opc {

    class Connection : IConnection {
        private string _host = "";
        /// <summary>
        /// Empty until an authentication succeeds; CreateRequestClient sends it as the Bearer token
        /// either way.
        /// </summary>
        private string _accessToken = "";
        /// <summary>
        /// Extra headers from the token response, replayed on every request client; refilled only
        /// after a valid token response.
        /// </summary>
        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();

        /// <summary>
        /// _host is stored before the URI check, so a host that fails the check stays in the field.
        /// </summary>
        public AuthenticationStatus Authenticate(string host, string username, string password) {
            _host = host;

            if (GetHostUri() == null) {
                return AuthenticationStatus.HostUriProblem;
            }

            using (var httpClient = CreateClient()) {
                // The Basic value is base64 of UTF-8 "username:password"; for example, user "a"
                // with password "b" gives "YTpi".
                byte[] credentialBytes = Encoding.UTF8.GetBytes(username + ":" + password);

                httpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue("Basic", Convert.ToBase64String(credentialBytes));

                // The relative path resolves against the https base address, while the scope names
                // the same host with http.
                string authRequestUri = "primediscovery/apitoken/request?scope=http://" + _host + "/api";

                // A failed call yields null and a 404/204 yields an empty JsonArray; neither is a
                // JsonObject, so both give RequestProblem.
                var response = GetNode(httpClient, new HttpRequestMessage(HttpMethod.Post, authRequestUri));

                var obj = response as JsonObject;
                if (obj == null) {
                    return AuthenticationStatus.RequestProblem;    // possibly an error message we didn't capture
                }

                var accessTokenKey = obj["access_token"];
                // A missing key gives null, which passes this cast and is caught by the check
                // below; a value that is not an object makes the cast throw.
                var requestHeaders = (JsonObject)obj["requestHeaders"]!;

                if (accessTokenKey == null || requestHeaders == null) {
                    return AuthenticationStatus.ResponseProblem;    // something went wrong
                }

                // The explicit conversion needs the token to be a JSON string value.
                _accessToken = (string)accessTokenKey;

                // Cleared only now, so a failed authentication leaves the previous headers in
                // place.
                _requestHeaders.Clear();
                foreach (var header in requestHeaders) {
                    // Headers whose value is JSON null are dropped.
                    var headerValue = (string?)header.Value;
                    if (headerValue != null) {
                        _requestHeaders.Add(header.Key, headerValue);
                    }
                }

                return AuthenticationStatus.Success;
            }
        }

        /// <summary>
        /// Clears the caller's list, then fetches every workspace and, for each one, its projects.
        /// It returns false as soon as a response is not an array; the list may then already hold
        /// projects from earlier workspaces.
        /// </summary>
        public bool LoadProjects(List<Project> projectList) {

            projectList.Clear();

            using (var httpClient = CreateRequestClient()) {
                var workspaceResponse = GetNode(httpClient, new HttpRequestMessage(HttpMethod.Get, "api/restapi/workspace"));

                var workspaceData = workspaceResponse?.AsArray();
                if (workspaceData == null) {
                    return false;
                }

                foreach (JsonNode? node in workspaceData) {
                    if (node != null) {
                        JsonObject? jsonObject = node.AsObject();
                        if (jsonObject != null) {
                            // A missing workspaceId becomes null and interpolates as an empty
                            // string, giving "api/restapi/project/workspace/".
                            int? workspaceID = (int?)jsonObject["workspaceId"];
                            var projectResponse = GetNode(httpClient, new HttpRequestMessage(HttpMethod.Get, $"api/restapi/project/workspace/{workspaceID}"));

                            var projectData = projectResponse?.AsArray();
                            if (projectData == null) {
                                return false;
                            }

                            AddProjects(projectData, projectList);
                        }
                    }
                }

                // List.Sort is not stable, so projects with equal names may come out in any order;
                // CompareTo is culture-sensitive.
                projectList.Sort((x, y) => x.Name.CompareTo(y.Name));   // Sort is ascending by default, return 0 if Name is same

                return true;
            }
        }

        /// <summary>
        /// Appends only entries that have a project id, a workspace id and a name; AsObject throws
        /// if an element is not a JSON object.
        /// </summary>
        void AddProjects(JsonArray projectData, List<Project> projectList) {
            foreach (JsonNode? node in projectData) {
                if (node != null) {
                    JsonObject? jsonObject = node.AsObject();
                    var projectID = (int?)jsonObject["projectId"];
                    var workspaceID = (int?)jsonObject["workspaceId"];
                    var projectName = jsonObject["projectName"]?.ToString();
                    if (projectID.HasValue && workspaceID.HasValue && projectName != null) {
                        projectList.Add(
                            new Project {
                                ID = projectID.Value,
                                WorkspaceID = workspaceID.Value,
                                Name = projectName
                            }
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the request fails or finds nothing, so ExportProject then
        /// exports without a baseline.
        /// </summary>
        List<Baseline> LoadBaselines(ProjectConfig project) {
            var baselineList = new List<Baseline>();

            using (var httpClient = CreateRequestClient()) {
                var baselineResponse =
                    GetNode(httpClient, new HttpRequestMessage(HttpMethod.Get, "api/restapi/action/baseline/project/" + project.OpcProjectID.ToString()));

                var baselineData = baselineResponse?.AsArray();
                if (baselineData == null) {
                    return baselineList;
                }

                foreach (JsonNode? node in baselineData) {
                    if (node != null) {
                        JsonObject? jsonObject = node.AsObject();
                        if (jsonObject != null) {
                            // Entries missing an id, name or type are skipped.
                            var baselineID = (int?)jsonObject["projectBaselineId"];
                            var baselineName = jsonObject["name"]?.ToString();
                            var baselineType = jsonObject["type"]?.ToString();
                            if (baselineID.HasValue && baselineName != null && baselineType != null) {
                                baselineList.Add(
                                    new Baseline {
                                        ID = baselineID.Value,
                                        Name = baselineName,
                                        Type = baselineType
                                    }
                                );
                            }
                        }
                    }
                }

                return baselineList;
            }
        }

        /// <summary>
        /// Builds a body shaped like
        /// {"exportCompressedFile":true,"workspaceId":7,"projectsInfo":[{"projectId":42,"baselineProjectInfo":[{"projectBaselineId":3}]}]},
        /// where baselineProjectInfo appears only when a baseline was chosen. It starts the job,
        /// polls until COMPLETED, then downloads the result to filename. The result is false on any
        /// failure, after it has been reported.
        /// </summary>
        public bool ExportProject(ProjectConfig project, string filename) {

            var projectsInfoObj = new JsonObject {
                ["projectId"] = project.OpcProjectID
            };

            var requestObj = new JsonObject {
                ["exportCompressedFile"] = project.CompressFile,
                ["workspaceId"] = project.OpcWorkspaceID,
                ["projectsInfo"] = new JsonArray(projectsInfoObj)
            };

            // projectsInfoObj is already inside requestObj's array, so adding the baseline here
            // still changes the serialized request.
            if (project.IncludeBaseline) {
                var baseline = SelectBaseline(LoadBaselines(project));
                if (baseline != null) {
                    projectsInfoObj["baselineProjectInfo"] = new JsonArray(
                        new JsonObject {
                            ["projectBaselineId"] = baseline.ID
                        }
                    );
                }
            }

            // One client serves the start, the polls and the download, so all of them carry the
            // same auth headers.
            using var httpClient = CreateRequestClient();

            var request = new HttpRequestMessage(HttpMethod.Post, "/api/restapi/action/exportP6xml") {
                Content = new StringContent(requestObj.ToJsonString(), Encoding.UTF8, "application/json")
            };

            var response = GetNode(httpClient, request);

            var jsonObject = response as JsonObject;
            if (jsonObject == null)  {
                return false;           // Something went wrong, just return the error
            }

            var jobID = (int?)jsonObject["jobId"];
            if (!jobID.HasValue) {
                return false;
            }

            // The loop runs i = 1 to 14 and sleeps i seconds before each check, so at most 14
            // checks and 1+2+…+14 = 105 seconds of sleeping.
            const int JobWaitTimeoutSeconds = 15;

            string? jobStatus = null;
            for (var i = 1; i < JobWaitTimeoutSeconds; i++) {
                System.Threading.Thread.Sleep(i * 1000);   //Release after successively increasing time intervals, measured in seconds
                response = GetNode(httpClient, new HttpRequestMessage(HttpMethod.Get, "/api/restapi/action/jobStatus/" + jobID.ToString()));
                jsonObject = response as JsonObject;
                if (jsonObject == null) {       // The request failed and notification has been made already
                    return false;
                }

                jobStatus = (string?)jsonObject["jobStatus"];
                // Any other status, including a missing one, keeps polling.
                if (jobStatus == "COMPLETED") {
                    break;
                }
            }

            // Reached when no check saw COMPLETED; jsonObject is the last status body, which
            // cannot be null here because a null body returned earlier.
            if (jobStatus == null || jobStatus != "COMPLETED") {
                Notify(new JobTimeoutException(), jsonObject.ToString());
                return false;        // Exit early to return the job timeout error
            }

            HttpResponseMessage httpResponse;
            try {
                // Sent directly rather than through GetNode because the body is the exported file,
                // not JSON.
                httpResponse = httpClient.Send(new HttpRequestMessage(HttpMethod.Get, "/api/restapi/action/download/job/" + jobID.ToString()));
            } catch (Exception e) {
                Program.Notifier.Notify(e);
                return false;
            }

            if (!httpResponse.IsSuccessStatusCode)  {
                Notify(new DownloadFailedException(), httpResponse, "");
                return false;        // Exit early to return the error
            }

            using (var responseStream = httpResponse.Content.ReadAsStream()) {
                // File.Create overwrites an existing file at filename, and the stream is copied
                // without buffering the whole file in memory.
                using (Stream fs = File.Create(filename)) {
                    responseStream.CopyTo(fs);

                    return true;        // And we are done - return the downloaded file...
                }
            }
        }

        /// <summary>
        /// BaseAddress is null when the host does not form a URI; Send then throws for the relative
        /// paths, and GetNode catches and reports that.
        /// </summary>
        private System.Net.Http.HttpClient CreateClient() {
            return new System.Net.Http.HttpClient() {
                BaseAddress = GetHostUri()
            };
        }

        private Uri? GetHostUri() {
            try {
                // The scheme is always https; _host is appended as-is, so it may carry a port or
                // path.
                return new Uri("https://" + _host);
            }
            catch (UriFormatException) {
                return null;
            }
        }

        /// <summary>
        /// Adds the Bearer token, Accept headers for JSON and XML and a Version header of 3, then
        /// every header from the token response.
        /// </summary>
        private System.Net.Http.HttpClient CreateRequestClient() {
            var client = CreateClient();

            HttpRequestHeaders headers = client.DefaultRequestHeaders;
            headers.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);
            headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/xml"));
            headers.Add("Version", "3");

            foreach (var kvp in _requestHeaders) {
                headers.Add(kvp.Key, kvp.Value);
            }

            return client;
        }

        /// <summary>
        /// Picks one baseline: none for an empty list, the only entry for a single one, otherwise
        /// the first CURRENT, else the first ORIGINAL, else the first entry. For example,
        /// [ORIGINAL, OTHER, CURRENT] gives CURRENT.
        /// </summary>
        Baseline? SelectBaseline(List<Baseline> baselines) {
            if (baselines.Count == 0) {
                return null;
            }

            if (baselines.Count == 1) {
                return baselines[0];
            }

            var baseline = baselines.Where(b => b.Type == "CURRENT").FirstOrDefault();
            if (baseline == null) {
                baseline = baselines.Where(b => b.Type == "ORIGINAL").FirstOrDefault();
                if (baseline == null) {
                    baseline = baselines[0];
                }
            }

            return baseline;
        }

        /// <summary>
        /// Returns parsed JSON on success, an empty array for 404 or 204, and null after reporting
        /// any send failure, other failure status or parse error.
        /// </summary>
        private JsonNode? GetNode(HttpClient client, HttpRequestMessage request) { 

            HttpResponseMessage response;
            try {
                response = client.Send(request);
            } catch (Exception e) {
                Program.Notifier.Notify(e);
                return null;
            }

            using (var reader = new StreamReader(response.Content.ReadAsStream())) {
                // The body is read before the status check so that a failure body can be attached
                // to the report.
                var responseBody = reader.ReadToEnd();

                if (response.StatusCode == System.Net.HttpStatusCode.NotFound
                 || response.StatusCode == System.Net.HttpStatusCode.NoContent) {
                    // Lets list callers treat "not found" or "no content" as an empty result
                    // instead of a failure.
                    return new JsonArray {};
                }
                if (!response.IsSuccessStatusCode) {
                    Notify(new RequestFailureException(), response, responseBody);
                    return null;
                }
                try {
                    return JsonNode.Parse(responseBody);
                }
                catch (Exception ex) {
                    Notify(ex, response, responseBody);
                    return null;
                }
            }
        }

        /// <summary>
        /// Attaches the request URI, response body and status code to the report.
        /// </summary>
        private void Notify(Exception ex, HttpResponseMessage response, string content) {
            var custom = new Dictionary<string, string>() {
                { "request", response.RequestMessage?.RequestUri?.ToString() ?? "" },
                { "response", content },
                { "status_code", response.StatusCode.ToString() }
            };

            Program.Notifier.Notify(ex, custom);
        }

        /// <summary>
        /// Used where no HTTP response is at hand, such as the job timeout, so only the given
        /// content is attached.
        /// </summary>
        private void Notify(Exception ex, string content) {
            var custom = new Dictionary<string, string>() {
                { "response", content }
            };

            Program.Notifier.Notify(ex, custom);
        }
    }
}
