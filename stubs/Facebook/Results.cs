// Plain stand-in for the Facebook SDK (Facebook.Unity): the access token and the result objects given to callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Every result is built inside the process. Login results never carry an error or a
    /// cancellation, and graph results are never cancelled. ResultList is always null, so a caller
    /// expecting a top-level JSON array from the SDK gets nothing here.
    /// </summary>
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions, DateTime? lastRefresh)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
            LastRefresh = lastRefresh;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }
        public DateTime? LastRefresh { get; }
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        Texture2D Texture { get; }
    }

    internal sealed class LoginResult : ILoginResult
    {
        public LoginResult(AccessToken token)
        {
            AccessToken = token;
            ResultDictionary = new Dictionary<string, object>
            {
                { "user_id", token.UserId },
                { "access_token", token.TokenString },
                { "granted_permissions", string.Join(",", token.Permissions) }
            };
            RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(ResultDictionary);
        }

        public AccessToken AccessToken { get; }
        public string Error => null;
        public bool Cancelled => false;
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
    }

    internal sealed class GraphResult : IGraphResult
    {
        private GraphResult()
        {
        }

        public static GraphResult Succeeded(IDictionary<string, object> values, Texture2D texture)
        {
            return new GraphResult
            {
                ResultDictionary = values,
                Texture = texture,
                RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(values)
            };
        }

        public static GraphResult Failed(string error)
        {
            return new GraphResult { Error = error };
        }

        public string Error { get; private set; }
        public bool Cancelled => false;
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public IList<object> ResultList => null;
        public Texture2D Texture { get; private set; }
    }
}
