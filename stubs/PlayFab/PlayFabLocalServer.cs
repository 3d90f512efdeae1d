// Plain stand-in for the PlayFab service: one in-process, in-memory server that keeps what the client
// writes (accounts, links, user data, display names, avatars, statistics, events) and answers from it.
// Title data comes from Resources/PlayFabTitleData.json and the catalog from Resources/PlayFabCatalog.json
// when those files exist (else empty). There is no real store, so no receipt validates.
// Reset() is a hook for tests; nothing in the game calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public sealed class PlayFabLocalServer
    {
        private const int DefaultLeaderboardSize = 10;
        private const int MaxLeaderboardSize = 100;
        private const string FacebookTokenPrefix = "local-fb-token:";

        internal sealed class ServerError : Exception
        {
            public readonly PlayFabErrorCode Code;

            public ServerError(PlayFabErrorCode code, string message) : base(message)
            {
                Code = code;
            }
        }

        private sealed class Account
        {
            public string PlayFabId;
            public string CustomId;
            public string FacebookId;
            public string DisplayName;
            public string AvatarUrl;
            public DateTime Created;
            public DateTime? LastLogin;
            public uint DataVersion;
            public readonly Dictionary<string, UserDataRecord> UserData = new Dictionary<string, UserDataRecord>();
            public readonly Dictionary<string, UserDataRecord> ReadOnlyData = new Dictionary<string, UserDataRecord>();
            public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
            public readonly Dictionary<string, long> StatisticOrder = new Dictionary<string, long>();
            public readonly List<WriteClientPlayerEventRequest> Events = new List<WriteClientPlayerEventRequest>();
        }

        private static PlayFabLocalServer instance = new PlayFabLocalServer();

        internal static PlayFabLocalServer Instance => instance;

        /// <summary>Test hook: forgets every account and the current session.</summary>
        public static void Reset()
        {
            instance = new PlayFabLocalServer();
        }

        private readonly object gate = new object();
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Random random = new Random();
        private Account current;
        private string sessionTicket;
        private long statisticSequence;
        private Dictionary<string, string> titleData;
        private List<CatalogItem> catalog;

        internal bool IsLoggedIn
        {
            get { lock (gate) return current != null; }
        }

        // ---- logins and links ----

        internal LoginResult LoginWithCustomId(LoginWithCustomIDRequest request)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(request.CustomId))
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "CustomId is required");
                }
                var account = accounts.Values.FirstOrDefault(a => a.CustomId == request.CustomId);
                bool created = false;
                if (account == null)
                {
                    if (request.CreateAccount != true)
                    {
                        throw new ServerError(PlayFabErrorCode.AccountNotFound, "User not found");
                    }
                    account = CreateAccount();
                    account.CustomId = request.CustomId;
                    created = true;
                }
                // request.TitleId is never read here or in LoginWithFacebook, so a login succeeds
                // for any title id. The service rejects an unknown title with InvalidTitleId.
                return Login(account, created, request.InfoRequestParameters);
            }
        }

        internal LoginResult LoginWithFacebook(LoginWithFacebookRequest request)
        {
            lock (gate)
            {
                string facebookId = FacebookIdFromToken(request.AccessToken);
                var account = accounts.Values.FirstOrDefault(a => a.FacebookId == facebookId);
                bool created = false;
                if (account == null)
                {
                    if (request.CreateAccount != true)
                    {
                        throw new ServerError(PlayFabErrorCode.AccountNotFound, "User not found");
                    }
                    account = CreateAccount();
                    account.FacebookId = facebookId;
                    created = true;
                }
                return Login(account, created, request.InfoRequestParameters);
            }
        }

        internal LinkCustomIDResult LinkCustomId(LinkCustomIDRequest request)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(request.CustomId))
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "CustomId is required");
                }
                bool force = request.ForceLink == true;
                var owner = accounts.Values.FirstOrDefault(a => a.CustomId == request.CustomId);
                if (owner != null && owner != current)
                {
                    if (!force)
                    {
                        throw new ServerError(PlayFabErrorCode.LinkedIdentifierAlreadyClaimed, "This custom id is already linked to another account");
                    }
                    owner.CustomId = null;
                }
                current.CustomId = request.CustomId;
                return new LinkCustomIDResult();
            }
        }

        internal LinkFacebookAccountResult LinkFacebook(LinkFacebookAccountRequest request)
        {
            lock (gate)
            {
                string facebookId = FacebookIdFromToken(request.AccessToken);
                bool force = request.ForceLink == true;
                var owner = accounts.Values.FirstOrDefault(a => a.FacebookId == facebookId);
                if (owner != null && owner != current)
                {
                    if (!force)
                    {
                        throw new ServerError(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Facebook account is already linked to another account");
                    }
                    owner.FacebookId = null;
                }
                current.FacebookId = facebookId;
                return new LinkFacebookAccountResult();
            }
        }

        internal GetPlayerCombinedInfoResult GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request)
        {
            lock (gate)
            {
                var account = FindAccount(request.PlayFabId);
                return new GetPlayerCombinedInfoResult
                {
                    PlayFabId = account.PlayFabId,
                    InfoResultPayload = Payload(account, request.InfoRequestParameters)
                };
            }
        }

        // ---- user data ----

        internal GetUserDataResult GetUserData(GetUserDataRequest request)
        {
            lock (gate)
            {
                // Every record comes back whatever its Permission, even when PlayFabId names
                // another player. The service gives other players only the records marked Public.
                var account = FindAccount(request.PlayFabId);
                return new GetUserDataResult
                {
                    Data = CopyRecords(account.UserData, request.Keys),
                    DataVersion = account.DataVersion
                };
            }
        }

        internal UpdateUserDataResult UpdateUserData(UpdateUserDataRequest request)
        {
            lock (gate)
            {
                var now = DateTime.UtcNow;
                if (request.Data != null)
                {
                    foreach (var pair in request.Data)
                    {
                        if (pair.Value == null)
                        {
                            current.UserData.Remove(pair.Key);
                        }
                        else
                        {
                            current.UserData[pair.Key] = new UserDataRecord
                            {
                                Value = pair.Value,
                                LastUpdated = now,
                                Permission = request.Permission ?? UserDataPermission.Private
                            };
                        }
                    }
                }
                if (request.KeysToRemove != null)
                {
                    foreach (var key in request.KeysToRemove)
                    {
                        current.UserData.Remove(key);
                    }
                }
                current.DataVersion++;
                return new UpdateUserDataResult { DataVersion = current.DataVersion };
            }
        }

        // ---- title data and catalog ----

        internal GetTitleDataResult GetTitleData(GetTitleDataRequest request)
        {
            lock (gate)
            {
                return new GetTitleDataResult { Data = CopyTitleData(request.Keys) };
            }
        }

        internal GetCatalogItemsResult GetCatalogItems(GetCatalogItemsRequest request)
        {
            lock (gate)
            {
                if (catalog == null)
                {
                    catalog = LoadCatalog();
                }
                var items = catalog
                    .Where(item => request.CatalogVersion == null || item.CatalogVersion == null || item.CatalogVersion == request.CatalogVersion)
                    .Select(item => JsonConvert.DeserializeObject<CatalogItem>(JsonConvert.SerializeObject(item)))
                    .ToList();
                foreach (var item in items)
                {
                    item.CatalogVersion = item.CatalogVersion ?? request.CatalogVersion;
                }
                return new GetCatalogItemsResult { Catalog = items };
            }
        }

        // ---- profile ----

        internal GetPlayerProfileResult GetPlayerProfile(GetPlayerProfileRequest request)
        {
            lock (gate)
            {
                var account = FindAccount(request.PlayFabId);
                return new GetPlayerProfileResult { PlayerProfile = Profile(account, request.ProfileConstraints, true) };
            }
        }

        internal UpdateUserTitleDisplayNameResult UpdateDisplayName(UpdateUserTitleDisplayNameRequest request)
        {
            lock (gate)
            {
                string name = request.DisplayName;
                if (name == null || name.Length < 3 || name.Length > 25)
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters");
                }
                if (accounts.Values.Any(a => a != current && a.DisplayName == name))
                {
                    throw new ServerError(PlayFabErrorCode.NameNotAvailable, "Name not available");
                }
                current.DisplayName = name;
                return new UpdateUserTitleDisplayNameResult { DisplayName = name };
            }
        }

        internal EmptyResponse UpdateAvatarUrl(UpdateAvatarUrlRequest request)
        {
            lock (gate)
            {
                if (request.ImageUrl == null)
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "ImageUrl is required");
                }
                current.AvatarUrl = request.ImageUrl;
                return new EmptyResponse();
            }
        }

        // ---- statistics and leaderboards ----

        internal UpdatePlayerStatisticsResult UpdateStatistics(UpdatePlayerStatisticsRequest request)
        {
            lock (gate)
            {
                if (request.Statistics == null || request.Statistics.Count == 0)
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "Statistics are required");
                }
                if (request.Statistics.Any(s => string.IsNullOrEmpty(s.StatisticName)))
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "StatisticName is required");
                }
                foreach (var update in request.Statistics)
                {
                    // Each update overwrites the stored value, as a statistic with the Last
                    // aggregation method does, and StatisticUpdate.Version is ignored. The service
                    // can also be set to keep the minimum, maximum or sum of the values posted.
                    current.Statistics[update.StatisticName] = update.Value;
                    current.StatisticOrder[update.StatisticName] = ++statisticSequence;
                }
                return new UpdatePlayerStatisticsResult();
            }
        }

        internal GetLeaderboardResult GetLeaderboard(GetLeaderboardRequest request)
        {
            lock (gate)
            {
                int count = LeaderboardSize(request.StatisticName, request.MaxResultsCount);
                if (request.StartPosition < 0)
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "StartPosition must not be negative");
                }
                var board = Ranking(request.StatisticName);
                return new GetLeaderboardResult
                {
                    Leaderboard = board.Skip(request.StartPosition).Take(count)
                        .Select((a, i) => Entry(a, request.StartPosition + i, request.StatisticName, request.ProfileConstraints))
                        .ToList()
                };
            }
        }

        internal GetLeaderboardAroundPlayerResult GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request)
        {
            lock (gate)
            {
                int count = LeaderboardSize(request.StatisticName, request.MaxResultsCount);
                var player = FindAccount(request.PlayFabId);
                var board = Ranking(request.StatisticName);
                int index = board.IndexOf(player);
                var entries = new List<PlayerLeaderboardEntry>();
                if (index >= 0)
                {
                    int start = Math.Max(0, Math.Min(index - (count - 1) / 2, board.Count - count));
                    for (int i = start; i < board.Count && i < start + count; i++)
                    {
                        entries.Add(Entry(board[i], i, request.StatisticName, request.ProfileConstraints));
                    }
                }
                return new GetLeaderboardAroundPlayerResult { Leaderboard = entries };
            }
        }

        // ---- events and receipts ----

        internal WriteEventResponse WritePlayerEvent(WriteClientPlayerEventRequest request)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(request.EventName))
                {
                    throw new ServerError(PlayFabErrorCode.InvalidParams, "EventName is required");
                }
                current.Events.Add(new WriteClientPlayerEventRequest
                {
                    EventName = request.EventName,
                    Body = request.Body != null ? new Dictionary<string, object>(request.Body) : null,
                    Timestamp = request.Timestamp ?? DateTime.UtcNow
                });
                return new WriteEventResponse { EventId = Guid.NewGuid().ToString("N") };
            }
        }

        /// <summary>Events the current player wrote, oldest first (for tests).</summary>
        public static IReadOnlyList<WriteClientPlayerEventRequest> CurrentPlayerEvents
        {
            get
            {
                var server = instance;
                lock (server.gate)
                {
                    return server.current != null ? server.current.Events.ToList() : new List<WriteClientPlayerEventRequest>();
                }
            }
        }

        internal ValidateGooglePlayPurchaseResult ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request)
        {
            RejectReceipt(request.ReceiptJson);
            return null;
        }

        internal ValidateIOSReceiptResult ValidateIOSReceipt(ValidateIOSReceiptRequest request)
        {
            RejectReceipt(request.ReceiptData);
            return null;
        }

        private static void RejectReceipt(string receipt)
        {
            if (string.IsNullOrEmpty(receipt))
            {
                throw new ServerError(PlayFabErrorCode.ReceiptIsEmpty, "The receipt is empty");
            }
            throw new ServerError(PlayFabErrorCode.InvalidReceipt, "No store to check the receipt against: it does not validate");
        }

        // ---- helpers ----

        private Account CreateAccount()
        {
            string id;
            do
            {
                var bytes = new byte[8];
                random.NextBytes(bytes);
                id = BitConverter.ToString(bytes).Replace("-", "");
            } while (accounts.ContainsKey(id));

            var account = new Account { PlayFabId = id, Created = DateTime.UtcNow };
            accounts[id] = account;
            return account;
        }

        private LoginResult Login(Account account, bool created, GetPlayerCombinedInfoRequestParams parameters)
        {
            var previousLogin = account.LastLogin;
            account.LastLogin = DateTime.UtcNow;
            current = account;
            sessionTicket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N");
            return new LoginResult
            {
                PlayFabId = account.PlayFabId,
                SessionTicket = sessionTicket,
                NewlyCreated = created,
                LastLoginTime = previousLogin,
                InfoResultPayload = parameters != null ? Payload(account, parameters) : null
            };
        }

        private Account FindAccount(string playFabId)
        {
            if (string.IsNullOrEmpty(playFabId) || playFabId == current.PlayFabId)
            {
                return current;
            }
            if (!accounts.TryGetValue(playFabId, out var account))
            {
                throw new ServerError(PlayFabErrorCode.AccountNotFound, "User not found");
            }
            return account;
        }

        /// <summary>
        /// No call is made to Facebook. The token itself, with the prefix stripped when present, is
        /// used as the Facebook id, so two different tokens for one Facebook user count as two
        /// users here. The service instead resolves the user through Facebook.
        /// </summary>
        private static string FacebookIdFromToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                throw new ServerError(PlayFabErrorCode.InvalidParams, "AccessToken is required");
            }
            return token.StartsWith(FacebookTokenPrefix, StringComparison.Ordinal)
                ? token.Substring(FacebookTokenPrefix.Length)
                : token;
        }

        private GetPlayerCombinedInfoResultPayload Payload(Account account, GetPlayerCombinedInfoRequestParams p)
        {
            var payload = new GetPlayerCombinedInfoResultPayload();
            if (p == null)
            {
                return payload;
            }
            if (p.GetUserAccountInfo)
            {
                payload.AccountInfo = new UserAccountInfo
                {
                    PlayFabId = account.PlayFabId,
                    Created = account.Created,
                    CustomIdInfo = account.CustomId != null ? new UserCustomIdInfo { CustomId = account.CustomId } : null,
                    FacebookInfo = account.FacebookId != null ? new UserFacebookInfo { FacebookId = account.FacebookId } : null,
                    TitleInfo = new UserTitleInfo
                    {
                        DisplayName = account.DisplayName,
                        AvatarUrl = account.AvatarUrl,
                        Created = account.Created,
                        LastLogin = account.LastLogin
                    }
                };
            }
            if (p.GetUserInventory)
            {
                // This server keeps no items, so the inventory is always empty. The service
                // returns the items the player owns.
                payload.UserInventory = new List<ItemInstance>();
            }
            if (p.GetUserData)
            {
                payload.UserData = CopyRecords(account.UserData, p.UserDataKeys);
                payload.UserDataVersion = account.DataVersion;
            }
            if (p.GetUserReadOnlyData)
            {
                // Nothing in this class ever writes ReadOnlyData, so this is always empty. On the
                // service, the player's read-only data holds whatever server-side calls stored
                // there.
                payload.UserReadOnlyData = CopyRecords(account.ReadOnlyData, p.UserReadOnlyDataKeys);
            }
            if (p.GetTitleData)
            {
                payload.TitleData = CopyTitleData(p.TitleDataKeys);
            }
            if (p.GetPlayerProfile)
            {
                payload.PlayerProfile = Profile(account, p.ProfileConstraints, true);
            }
            if (p.GetPlayerStatistics)
            {
                payload.PlayerStatistics = account.Statistics
                    .Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value })
                    .ToList();
            }
            return payload;
        }

        private static PlayerProfileModel Profile(Account account, PlayerProfileViewConstraints constraints, bool nameByDefault)
        {
            bool showName = constraints == null ? nameByDefault : constraints.ShowDisplayName;
            return new PlayerProfileModel
            {
                PlayFabId = account.PlayFabId,
                TitleId = PlayFabSettings.TitleId,
                DisplayName = showName ? account.DisplayName : null,
                AvatarUrl = constraints != null && constraints.ShowAvatarUrl ? account.AvatarUrl : null,
                Created = constraints != null && constraints.ShowCreated ? account.Created : (DateTime?) null,
                LastLogin = constraints != null && constraints.ShowLastLogin ? account.LastLogin : null,
                Statistics = constraints != null && constraints.ShowStatistics
                    ? account.Statistics.Select(s => new StatisticModel { Name = s.Key, Value = s.Value }).ToList()
                    : null
            };
        }

        private static Dictionary<string, UserDataRecord> CopyRecords(Dictionary<string, UserDataRecord> source, List<string> keys)
        {
            return source
                .Where(pair => keys == null || keys.Contains(pair.Key))
                .ToDictionary(pair => pair.Key, pair => new UserDataRecord
                {
                    Value = pair.Value.Value,
                    LastUpdated = pair.Value.LastUpdated,
                    Permission = pair.Value.Permission
                });
        }

        private Dictionary<string, string> CopyTitleData(List<string> keys)
        {
            if (titleData == null)
            {
                titleData = LoadTitleData();
            }
            return titleData
                .Where(pair => keys == null || keys.Count == 0 || keys.Contains(pair.Key))
                .ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        private static int LeaderboardSize(string statisticName, int? maxResults)
        {
            if (string.IsNullOrEmpty(statisticName))
            {
                throw new ServerError(PlayFabErrorCode.InvalidParams, "StatisticName is required");
            }
            int count = maxResults ?? DefaultLeaderboardSize;
            if (count < 1 || count > MaxLeaderboardSize)
            {
                throw new ServerError(PlayFabErrorCode.InvalidParams, "MaxResultsCount must be between 1 and " + MaxLeaderboardSize);
            }
            return count;
        }

        private List<Account> Ranking(string statisticName)
        {
            return accounts.Values
                .Where(a => a.Statistics.ContainsKey(statisticName))
                .OrderByDescending(a => a.Statistics[statisticName])
                .ThenBy(a => a.StatisticOrder[statisticName])
                .ToList();
        }

        private static PlayerLeaderboardEntry Entry(Account account, int position, string statisticName, PlayerProfileViewConstraints constraints)
        {
            return new PlayerLeaderboardEntry
            {
                PlayFabId = account.PlayFabId,
                DisplayName = account.DisplayName,
                Position = position,
                StatValue = account.Statistics[statisticName],
                Profile = Profile(account, constraints, true)
            };
        }

        private static Dictionary<string, string> LoadTitleData()
        {
            var result = new Dictionary<string, string>();
            var text = ReadResource("PlayFabTitleData.json");
            if (text == null)
            {
                return result;
            }
            foreach (var property in JObject.Parse(text).Properties())
            {
                result[property.Name] = property.Value.Type == JTokenType.String
                    ? (string) property.Value
                    : property.Value.ToString(Formatting.None);
            }
            return result;
        }

        private static List<CatalogItem> LoadCatalog()
        {
            var text = ReadResource("PlayFabCatalog.json");
            if (text == null)
            {
                return new List<CatalogItem>();
            }
            var token = JToken.Parse(text);
            if (token is JObject obj && obj["Catalog"] != null)
            {
                token = obj["Catalog"];
            }
            return token.ToObject<List<CatalogItem>>() ?? new List<CatalogItem>();
        }

        internal static string ReadResource(string fileName)
        {
            var candidates = new[]
            {
                Path.Combine(AppContext.BaseDirectory, "Resources", fileName),
                Path.Combine(Directory.GetCurrentDirectory(), "Resources", fileName)
            };
            foreach (var path in candidates)
            {
                if (File.Exists(path))
                {
                    return File.ReadAllText(path);
                }
            }
            return null;
        }
    }
}
