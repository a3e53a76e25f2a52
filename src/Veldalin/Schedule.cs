/*
 * Uploads one schedule file to the Veldalin schedule integration endpoint as a multipart PUT. The
 * request carries a bearer token, a company header and a project query parameter. Callers set
 * AccessToken, VeldalinCompanyID, VeldalinProjectID and FilePath before calling Upload, and
 * ApiHost falls back to the default host when empty. Send failures and non-success statuses are
 * reported to Program.Notifier and thrown as NotifiedException.
 */
namespace CymeRel.Veldalin
{
    public class Schedule
    {
        public string AccessToken { get; set; } = String.Empty;

        public string ApiHost { get; set; } = String.Empty;

        /// <summary>
        /// An empty ApiHost falls back to VeldalinHosts.DefaultApiHost.
        /// </summary>
        private string EffectiveApiHost {
            get {
                return ApiHost.Length == 0 ? VeldalinHosts.DefaultApiHost : ApiHost;
            }
        }

        public string VeldalinCompanyID { get; set; } = String.Empty;

        public string VeldalinProjectID { get; set; } = String.Empty;

        public string FilePath { get; set; } = String.Empty;

        public void Upload()
        {
            using (var httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Authorization = 
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

                httpClient.DefaultRequestHeaders.Add("Veldalin-Company-Id", VeldalinCompanyID);                    

                using (var formData = new MultipartFormDataContent())
                {
                    // Add the file using the extension of the input file & exports filename
                    var fileStream = File.OpenRead(FilePath);
                    // The upload name is always "export" plus the input's extension, e.g.
                    // "plan.xer" is sent as "export.xer".
                    var extension = Path.GetExtension(FilePath);
                    var filename = "export" + extension;
                    // The StreamContent belongs to formData, whose disposal at the end of the
                    // using block also closes the file stream.
                    formData.Add(new StreamContent(fileStream), "schedule_integration[file]", filename);

                    // The project id is appended to the query without escaping.
                    var requestUri = "https://" + EffectiveApiHost + 
                        "/rest/v1.0/schedule_integration?" +
                        "project_id=" + VeldalinProjectID;

                    var request = new HttpRequestMessage(HttpMethod.Put, requestUri)
                    {
                        Content = formData
                    };

                    HttpResponseMessage response;

                    try {
                        response = httpClient.Send(request);
                    } catch (Exception e){
                        var custom = new Dictionary<string, string>() {
                            { "request", requestUri }
                        };
                        Program.Notifier.Notify(e, custom);
                        throw new Common.NotifiedException();
                    }

                    if (!response.IsSuccessStatusCode)
                    {
                        string body;
                        // The body is read only so it can be attached to the failure report.
                        using (var reader = new StreamReader(response.Content.ReadAsStream())) {
                            body = reader.ReadToEnd();
                        }

                        var custom = new Dictionary<string, string>() {
                            { "request", response.RequestMessage?.RequestUri?.ToString() ?? "" },
                            { "response", body },
                            { "status_code", response.StatusCode.ToString() }
                        };
                        Program.Notifier.Notify(new ScheduleUploadFailedException(), custom);
                        throw new Common.NotifiedException();
                    }
                }
            }
        }
    }
}
