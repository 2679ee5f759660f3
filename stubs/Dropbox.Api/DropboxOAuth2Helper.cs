// Stand-in for the Dropbox.Api sign-in helper: no sign-in service; the authorize address leads
// straight back to the redirect address with a code issued here, and the code flow trades a code
// issued here for fresh tokens.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dropbox.Api
{
    public enum OAuthResponseType { Code }
    public enum TokenAccessType { Online }
    public enum IncludeGrantedScopes { None }

    public sealed class OAuth2Response
    {
        public OAuth2Response(string accessToken, string refreshToken, string state) { AccessToken = accessToken; RefreshToken = refreshToken; State = state; }
        public string AccessToken { get; }
        public string RefreshToken { get; }
        public string State { get; }
    }

    public static class DropboxOAuth2Helper
    {
        // code -> client id and redirect address it was issued for
        private static readonly Dictionary<string, string> codes = new Dictionary<string, string>();

        public static Uri GetAuthorizeUri(OAuthResponseType oauthResponseType, string clientId, string redirectUri, string state, bool forceReapprove, bool disableSignup, string requireRole, bool forceReauthentication, TokenAccessType tokenAccessType, string[] scopeList, IncludeGrantedScopes includeGrantedScopes, string codeChallenge)
        {
            string code = Guid.NewGuid().ToString("N");
            lock (codes)
                codes[code] = clientId + "\n" + redirectUri;
            return new Uri(redirectUri + (redirectUri.Contains("?") ? "&" : "?") + "code=" + code + "&state=" + Uri.EscapeDataString(state ?? ""));
        }

        /// <summary>
        /// The appSecret, client and codeVerifier arguments are not checked, and the response's
        /// State is always null; the Dropbox token endpoint validates the secret or the PKCE
        /// verifier.
        /// </summary>
        public static Task<OAuth2Response> ProcessCodeFlowAsync(string code, string appKey, string appSecret, string redirectUri, HttpClient client, string codeVerifier)
        {
            lock (codes)
            {
                string issued;
                if (code == null || !codes.TryGetValue(code, out issued) || issued != appKey + "\n" + redirectUri)
                    throw new InvalidOperationException("invalid_grant: unknown code or redirect address");
                codes.Remove(code);
            }
            return Task.FromResult(new OAuth2Response(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), null));
        }

        public static OAuth2Response ParseTokenFragment(Uri redirectedUri)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string pair in redirectedUri.Fragment.TrimStart('#').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    values[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            string access, refresh, state;
            values.TryGetValue("access_token", out access);
            values.TryGetValue("refresh_token", out refresh);
            values.TryGetValue("state", out state);
            return new OAuth2Response(access, refresh, state);
        }
    }
}
