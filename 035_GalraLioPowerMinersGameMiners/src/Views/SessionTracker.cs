/*
 * Tracks play sessions across scene loads and app restarts, keeping the session count, start time,
 * total past duration and rewarded ads watched in PlayerPrefs. A session starts on GameStarted.
 * Update then acts as a heartbeat: it saves every few seconds and, after a gap longer than a
 * minute, closes the session and opens a new one. Each new SessionDate is pushed into the session
 * cookie and announced through SessionStarted.
 */
using Fenradex.Advertising;
using System;
using LanvoVel.FrameClient.Shared.Utils.Session;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class SessionTracker : strange.extensions.mediation.impl.View
    {
        [Inject] public Fenradex.Analytics.IAnalytics Analytics { private get; set; }
        [Inject] public ISessionCookie SessionCookie { private get; set; }
        [Inject] public RewardedAdWatched RewardedAdWatched { private get; set; }
        [Inject] public SessionStarted SessionStarted { private get; set; }
        [Inject] public GalraLio.PowerMiners.Game.Flow.GameStarted GameStarted { private get; set; }

        private int sessionNumber;
        private DateTime sessionStartTime;
        private TimeSpan previousSessionsDuration;
        private int previousSessionsAddWatched;
        private SessionDate sessionDate;
        
        /// <summary>
        /// Time of the last heartbeat. Session durations end here rather than at the current time.
        /// </summary>
        private DateTime lastUpdateTime = DateTime.UtcNow;

        private const string DateTimeOffsetFormatString = "yyyy-MM-ddTHH:mm:sszzz";

        protected override void Start()
        {
            // Kept alive across scene loads, so a scene change does not end the session.
            DontDestroyOnLoad(gameObject);
            base.Start();
            RewardedAdWatched.AddListener(OnAddWatched);
            GameStarted.AddListener(OnGameStarted);
            LoadValuesFromPrefs();
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            EndSession();
            // Null-conditional removal covers a destroy that happens before injection.
            RewardedAdWatched?.RemoveListener(OnAddWatched);
            GameStarted?.RemoveListener(OnGameStarted);
        }

        private void OnGameStarted()
        {
            StartNewSession();
        }
        
        private void OnAddWatched(AdWatchResult result, string placement)
        {
            // Only fully watched ads count, and only while a session exists.
            if (result != AdWatchResult.Watched)
            {
                return;
            }

            if (sessionDate != null)
            {
                sessionDate.SessionAddWatched++;
            }
        }
        
        private void LoadValuesFromPrefs()
        {
            sessionNumber = PlayerPrefs.GetInt("st_session", 0);
            var startTimeStr = PlayerPrefs.GetString("st_startTime", "");
            var duration = PlayerPrefs.GetInt("st_sessionsDuration", 0);
            // A missing or unparsable stored start time falls back to now.
            if (!DateTime.TryParse(startTimeStr,  out sessionStartTime))
            {
                sessionStartTime = DateTime.UtcNow;
            }

            previousSessionsDuration = duration == 0 ? TimeSpan.Zero : TimeSpan.FromSeconds(duration);
            previousSessionsAddWatched = PlayerPrefs.GetInt("st_sessionsAddWatched", 0);
        }
        
        private void SaveValuesToPrefs()
        {
            PlayerPrefs.SetInt("st_session", sessionNumber);
            PlayerPrefs.SetString("st_startTime", sessionStartTime.ToString(DateTimeOffsetFormatString));
            // Totals come from the cookie's session data when it is present, and otherwise from
            // the locally kept previous totals.
            PlayerPrefs.SetInt("st_sessionsDuration", SessionCookie?.GetSessionData() != null ? (int)SessionCookie.GetSessionData().AllSessionsDuration().TotalSeconds : (int)previousSessionsDuration.TotalSeconds);
            PlayerPrefs.SetInt("st_sessionsAddWatched", SessionCookie?.GetSessionData() != null ? SessionCookie.GetSessionData().TotalAddWatched : previousSessionsAddWatched);
        }
        
        public void Update()
        {
            if (sessionDate == null)
            {
                return;
            }
            
            // A gap of over a minute since the last heartbeat ends the session. For example, with
            // a session start at 0 s, a last heartbeat at 300 s and the next Update at 900 s, 300
            // s are added and a new session begins at 900 s.
            if (DateTime.UtcNow - lastUpdateTime > TimeSpan.FromMinutes(1))
            {
                EndSession();
                StartNewSession();
            }
            
            // After a restart lastUpdateTime equals now, so this does not fire in the same frame
            // and the save StartNewSession already made is not repeated.
            if (DateTime.UtcNow - lastUpdateTime > TimeSpan.FromSeconds(3))
            {
                lastUpdateTime = DateTime.UtcNow;
                SaveValuesToPrefs();
            }
        }
        
        private void EndSession()
        {
            if (sessionDate != null)
            {
                // Duration counts only up to the last heartbeat, so an idle gap is left out.
                previousSessionsDuration = previousSessionsDuration.Add(lastUpdateTime - sessionStartTime);
                previousSessionsAddWatched += sessionDate.SessionAddWatched;
            }


            SaveValuesToPrefs();
        }
        
        private void StartNewSession()
        {
            sessionNumber++;
            sessionStartTime = DateTime.UtcNow;
            lastUpdateTime = DateTime.UtcNow;
            sessionDate = new SessionDate(sessionNumber, GenerateSessionId(), previousSessionsAddWatched, sessionStartTime, previousSessionsDuration);
            SessionCookie.SetSession(sessionDate);
            SaveValuesToPrefs();
            SessionStarted.Dispatch(sessionDate);
        }

        private string GenerateSessionId()
        {
            // The default GUID text has 32 hex digits and four hyphens, giving an id of s_
            // followed by 32 hex digits.
            return "s_" + Guid.NewGuid().ToString().Replace("-", "");
        }
    }
}
