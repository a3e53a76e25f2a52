/*
 * Reads companies, projects and schedule status from the Veldalin REST API with a caller-supplied
 * bearer token. Requests go to ApiHost, or to the default host when ApiHost is empty. Load fills
 * the company list and gives each company a LoadProjects delegate, so a company's projects are
 * fetched only when that delegate is called. Send failures are reported to Program.Notifier and
 * raised as NotifiedException. In list requests, non-success statuses become a single error row
 * whose name carries the message.
 */
using System.Text.Json;

namespace CymeRel.Veldalin
{
    public class Data
    {
        public string AccessToken { get; set; } = String.Empty;

        public string ApiHost { get; set; } = String.Empty;

        /// <summary>
        /// An empty ApiHost falls back to VeldalinHosts.DefaultApiHost, e.g. "" gives
        /// "api.veldalin.com".
        /// </summary>
        private string EffectiveApiHost {
            get {
                return ApiHost.Length == 0 ? VeldalinHosts.DefaultApiHost : ApiHost;
            }
        }

        /// <summary>
        /// Returns null on a non-success status or an unparseable body, and throws
        /// NotifiedException if the send itself fails.
        /// </summary>
        internal ProjectSummary? GetProjectSummary(ProjectConfig config) {
            using (var httpClient = new HttpClient()) {
                httpClient.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

                httpClient.DefaultRequestHeaders.Add("Veldalin-Company-Id", config.VeldalinCompanyID);

                var requestUri = $"https://{EffectiveApiHost}/rest/v1.0/projects/{config.VeldalinProjectID}/schedule";

                HttpResponseMessage response;
                try {
                    response = httpClient.Send(new HttpRequestMessage(HttpMethod.Get, requestUri));
                }
                catch (Exception e) {
                    var custom = new Dictionary<string, string>() {
                        { "request", requestUri }
                    };
                    Program.Notifier.Notify(e, custom);
                    // NotifiedException tells the caller that the failure has already been
                    // reported.
                    throw new Common.NotifiedException();
                }

                if (!response.IsSuccessStatusCode) {
                    return null;
                }

                using (var reader = new StreamReader(response.Content.ReadAsStream())) {
                    var responseBody = reader.ReadToEnd();

                    try {
                        // A body of literal "null" deserializes to null, which is returned as is.
                        return JsonSerializer.Deserialize<ProjectSummary>(responseBody);
                    }
                    catch (Exception e) {
                        var custom = new Dictionary<string, string>() {
                            { "request", requestUri },
                            { "response", responseBody },
                            { "status_code", response.StatusCode.ToString() }
                        };
                        Program.Notifier.Notify(e, custom);
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the list first and loads only companies; projects come later through each
        /// company's delegate.
        /// </summary>
        public void Load(List<Company> companies) {
            companies.Clear();

            using (var httpClient = new HttpClient()) {
                httpClient.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

                LoadCompanies(httpClient, companies);
            }
        }

        private void LoadCompanies(
            HttpClient client,
            List<Company> companies) {

            var items = GetList(client, "https://" + EffectiveApiHost + "/rest/v1.0/companies");

            foreach (var item in items) {
                // Each value is a boxed JsonElement, and ToString gives its text: the number 42
                // becomes "42" and a string gives its content. A missing key throws
                // KeyNotFoundException.
                companies.Add(new Company {
                    ID = item["id"].ToString()!,
                    Name = item["name"].ToString()!,
                    LoadProjects = LoadProjects
                });
            }
        }

        private List<Project> LoadProjects(Company company) {

            // Error rows from ReturnError have an empty id, so their delegate returns no projects
            // without making a request.
            if (company.ID.Length == 0) {
                return new List<Project>();
            }

            using (var httpClient = new HttpClient()) {
                httpClient.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

                httpClient.DefaultRequestHeaders.Add("Veldalin-Company-Id", company.ID);

                var items =
                    GetList(httpClient, $"https://{EffectiveApiHost}/rest/v1.0/companies/{company.ID}/projects");

                httpClient.DefaultRequestHeaders.Remove("Veldalin-Company-Id");

                //  Filter on status_name == "Active" and create Project objects with the required properties set
                //  Output: List<Project>
                return (
                    from p in items
                    where p["status_name"].ToString() == "Active"
                    select new Project {
                        ID = p["id"].ToString()!,
                        Name = p["name"].ToString()!,
                    } into project
                    orderby project.Name
                    select project
                ).ToList();
            }
        }

        /// <summary>
        /// Expects a top-level JSON array of objects. A non-success status returns an error row
        /// instead of throwing; send and parse failures are reported and then thrown as
        /// NotifiedException.
        /// </summary>
        private List<Dictionary<string, object>> GetList(HttpClient client, string request) {

            HttpResponseMessage response;
            try {
                response = client.Send(new HttpRequestMessage(HttpMethod.Get, request));
            }
            catch (Exception e) {
                var custom = new Dictionary<string, string>() {
                        { "request", request }
                    };
                Program.Notifier.Notify(e, custom);
                throw new Common.NotifiedException();
            }

            if (!response.IsSuccessStatusCode) {
                // For example, a 401 gives the row name "Failed to load items: Unauthorized".
                return ReturnError("Failed to load items: " + response.StatusCode.ToString());
            }

            using (var reader = new StreamReader(response.Content.ReadAsStream())) {
                var responseBody = reader.ReadToEnd();
                try {

                    // A literal "null" body deserializes to null and becomes an error row.
                    return
                        JsonSerializer.Deserialize<List<Dictionary<string, object>>>(responseBody)
                        ??
                        ReturnError("Null response from Veldalin");

                }
                catch (Exception e) {
                    var custom = new Dictionary<string, string>() {
                        { "request", request },
                        { "response", responseBody },
                        { "status_code", response.StatusCode.ToString() }
                    };
                    Program.Notifier.Notify(e, custom);
                    throw new Common.NotifiedException();
                }
            }
        }

        /// <summary>
        /// The row has an empty id and status "Active", so it passes the LoadProjects filter and
        /// shows the message where a name would be.
        /// </summary>
        private List<Dictionary<string, object>> ReturnError(string message) {
            var item = new Dictionary<string, object> {
                { "id", "" },
                { "name", message },
                { "status_name", "Active" }
            };
            return new List<Dictionary<string, object>> { item };
        }
    }
}
