// Stand-in for the Facebook SDK for Unity (sign-in service): logs in only the user the run supplies (FB.StandInUser,
// else env FB_STANDIN_USER: JSON such as {"id":"1","email":"a@b.c","first_name":"A","last_name":"B","picture":"url"}),
// else reports the login cancelled; FB.API("me...") answers that user's fields. Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "{}";
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        static string user;

        public static string StandInUser { get; set; }
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var r = new Result();
            string json = StandInUser ?? Environment.GetEnvironmentVariable("FB_STANDIN_USER");
            if (!IsInitialized) r.Error = "FB.Init was not called";
            else if (string.IsNullOrEmpty(json)) r.Cancelled = true;
            else
            {
                user = json;
                string id = Read(json).GetValueOrDefault("id")?.ToString();
                AccessToken.CurrentAccessToken = r.AccessToken = new AccessToken
                {
                    TokenString = "standin-token-" + id, UserId = id, Permissions = permissions ?? Enumerable.Empty<string>()
                };
            }
            callback?.Invoke(r);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            var r = new Result();
            // A query that does not start with me gets an error here, while the real SDK sends any
            // Graph API path to the server.
            if (!IsLoggedIn) r.Error = "Not logged in";
            else if (!query.TrimStart('/').StartsWith("me")) r.Error = "Unknown query " + query;
            else { r.RawResult = user; r.ResultDictionary = Read(user); }
            callback?.Invoke(r);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            // Only prints the arguments and answers at once with an empty, not cancelled result,
            // while the real SDK opens a share dialog for the user.
            Console.WriteLine($"FB.ShareLink: {contentURL} | {contentTitle} | {contentDescription} | {photoURL}");
            callback?.Invoke(new Result());
        }

        static Dictionary<string, object> Read(string json)
        {
            using var doc = JsonDocument.Parse(json);
            return (Dictionary<string, object>)Value(doc.RootElement);
        }

        static object Value(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Value).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out var l) ? (object)l : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
