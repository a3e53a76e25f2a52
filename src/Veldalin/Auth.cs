using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

using CymeRel.Common;

namespace CymeRel.Veldalin
{
    /// <summary>
    /// Signs the user in to the platform with OAuth 2: keeps an access token that has not expired,
    /// else redeems the refresh token, else runs the authorization code sign-in in the user's
    /// browser. TokensUpdated tells the caller to store the new tokens and UserEmail.
    /// </summary>
    public class Auth
    {
        private readonly string _defaultClientID;
        private readonly string _defaultClientSecret;
        private readonly string _successMessage;

        public string ClientID { get; set; } = String.Empty;

        public string ClientSecret { get; set; } = String.Empty;

        public string LoginHost { get; set; } = String.Empty;

        public string ApiHost { get; set; } = String.Empty;

        public string AccessToken { get; set; } = String.Empty;

        public DateTime AccessTokenExpires { get; set; } = DateTime.MinValue;

        public string RefreshToken { get; set; } = String.Empty;

        public bool TokensUpdated { get; private set; }

        public string UserEmail { get; private set; } = String.Empty;

        public Auth(string clientID, string clientSecret, string successMessage) {
            _defaultClientID = clientID;
            _defaultClientSecret = clientSecret;
            _successMessage = successMessage;
        }

        /// <summary>
        /// Empty values set by the caller fall back to the constructor's defaults and the default
        /// hosts.
        /// </summary>
        private string EffectiveClientID => ClientID.Length == 0 ? _defaultClientID : ClientID;

        private string EffectiveClientSecret => ClientSecret.Length == 0 ? _defaultClientSecret : ClientSecret;

        private string EffectiveLoginHost => LoginHost.Length == 0 ? VeldalinHosts.DefaultLoginHost : LoginHost;

        private string EffectiveApiHost => ApiHost.Length == 0 ? VeldalinHosts.DefaultApiHost : ApiHost;

        public void Authenticate() {
            TokensUpdated = false;
            if (AccessToken.Length > 0 && AccessTokenExpires > DateTime.Now) {
                return;
            }

            // A refresh token the server refuses is dropped and the user signs in again.
            if (RefreshToken.Length == 0 || !RequestTokens(new Dictionary<string, string> {
                    { "grant_type", "refresh_token" },
                    { "refresh_token", RefreshToken },
                })) {
                BrowserSignIn();
            }

            UserEmail = GetUserEmail();
            TokensUpdated = true;
        }

        /// <summary>
        /// Waits on a free loopback port for the browser to come back with the authorization code,
        /// then exchanges the code for tokens.
        /// </summary>
        private void BrowserSignIn() {
            var portListener = new TcpListener(IPAddress.Loopback, 0);
            portListener.Start();
            var port = ((IPEndPoint)portListener.LocalEndpoint).Port;
            portListener.Stop();

            var redirectUri = $"http://localhost:{port}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(redirectUri);
            listener.Start();

            UrlHelper.OpenUrl($"https://{EffectiveLoginHost}/oauth/authorize?response_type=code" +
                $"&client_id={Uri.EscapeDataString(EffectiveClientID)}&redirect_uri={Uri.EscapeDataString(redirectUri)}");

            var context = listener.GetContext();
            var code = context.Request.QueryString["code"];
            var page = Encoding.UTF8.GetBytes($"<html><body><p>{WebUtility.HtmlEncode(_successMessage)}</p></body></html>");
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.OutputStream.Write(page, 0, page.Length);
            context.Response.Close();
            listener.Stop();

            if (code == null || !RequestTokens(new Dictionary<string, string> {
                    { "grant_type", "authorization_code" },
                    { "code", code },
                    { "redirect_uri", redirectUri },
                })) {
                Program.Notifier.Notify(new Exception("Veldalin sign-in failed: " + context.Request.Url));
                throw new NotifiedException();
            }
        }

        /// <summary>
        /// A network failure is reported and thrown as NotifiedException.
        /// </summary>
        private static HttpResponseMessage Send(HttpClient client, HttpRequestMessage request) {
            try {
                return client.Send(request);
            }
            catch (Exception e) {
                var custom = new Dictionary<string, string>() {
                    { "request", request.RequestUri.ToString() }
                };
                Program.Notifier.Notify(e, custom);
                throw new NotifiedException();
            }
        }

        /// <summary>
        /// Returns false when the server refuses the grant; a network failure is reported and thrown.
        /// </summary>
        private bool RequestTokens(Dictionary<string, string> grant) {
            grant["client_id"] = EffectiveClientID;
            grant["client_secret"] = EffectiveClientSecret;
            var requestUri = $"https://{EffectiveLoginHost}/oauth/token";

            using (var httpClient = new HttpClient()) {
                var response = Send(httpClient, new HttpRequestMessage(HttpMethod.Post, requestUri) {
                    Content = new FormUrlEncodedContent(grant)
                });

                if (!response.IsSuccessStatusCode) {
                    return false;
                }

                var json = JsonHelper.ToJson(response);
                AccessToken = json["access_token"].ToString()!;
                RefreshToken = json["refresh_token"].ToString()!;
                AccessTokenExpires = DateTime.Now.AddSeconds(((JsonElement)json["expires_in"]).GetDouble());
                return true;
            }
        }

        private string GetUserEmail() {
            var requestUri = $"https://{EffectiveApiHost}/rest/v1.0/me";

            using (var httpClient = new HttpClient()) {
                httpClient.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AccessToken);

                var response = Send(httpClient, new HttpRequestMessage(HttpMethod.Get, requestUri));

                if (!response.IsSuccessStatusCode) {
                    return String.Empty;
                }

                return JsonHelper.ToJson(response)["login"].ToString() ?? String.Empty;
            }
        }
    }
}
