/*
 * Signs the player into PlayFab, through the linked social network when it is logged in and
 * otherwise with the locally saved player GUID as a custom ID. Every path goes through Login,
 * which awaits an already started login task, writes the session ticket and PlayFab id into the
 * shared SessionData on success, and then runs either a success or an error callback. After a
 * social login succeeds, the local GUID is linked as the custom ID if it differs. When a social
 * login that may not create an account finds none, a custom-ID login runs, the social account is
 * linked to it, and a signal is dispatched.
 */
using System;
using System.Threading.Tasks;
using Fenradex.Auth;
using PlayFab.ClientModels;
using GalraLio.PlayFabCustom;
using PlayFabLoginResult = GalraLio.PlayFabCustom.PlayFabAsync.PlayFabLoginResult;
using LanvoVel.Player.Saves;
using UnityEngine;

namespace Fenradex.Socials.Auth
{
    public class PlayFabAuthenticator : IAuthenticator
    {
        [Inject] public SocialNetwork SocialNetwork { get; set; }
        [Inject] public SessionData SessionData { get; set; }
        [Inject] public LocallySavedData Data { get; set; }
        [Inject] public SocialNetworkLinkedNewAccount SocialNetworkLinkedNewAccount { private get; set; }

        public async Task Authenticate()
        {
            PlayFabAsync.SetSettings();

            if (SocialNetwork.IsLoggedIn)
            {
                if (SessionData.FirstLogin)
                {
                    // On a first login PlayFab may create the account, so no error callback is
                    // passed and a failure just returns with SessionData unset.
                    await Login(SocialNetwork.LoginToPlayFab(true), LinkCustomIdIfNeeded);
                }
                else
                {
                    // Here account creation is off, so a missing account comes back as a failed
                    // result and goes to CreateNewAccountAndLink instead.
                    await Login(
                        SocialNetwork.LoginToPlayFab(false),
                        LinkCustomIdIfNeeded,
                        CreateNewAccountAndLink);
                }
            }
            else
            {
                await LoginWithCustomId();
            }
        }

        /// <summary>
        /// Returns true only when the social login succeeded and the custom-ID check finished; it
        /// returns false when the network is not logged in or when the failure path created a new
        /// account.
        /// </summary>
        public async Task<bool> SyncWithRemote()
        {
            if (!SocialNetwork.IsLoggedIn)
            {
                return false;
            }
            bool needReload = false;
            await Login(
                        SocialNetwork.LoginToPlayFab(false),
                        async (result) =>
                            {
                                await LinkCustomIdIfNeeded(result);
                                needReload = true;
                                },
                        async (result) =>
                            {
                                await CreateNewAccountAndLink(result);
                            });
            
            return needReload;
        }
        
        /// <summary>
        /// The login task is started by the caller before this runs; on failure SessionData is left
        /// unchanged.
        /// </summary>
        private async Task Login(Task<PlayFabLoginResult> loginAction, Func<PlayFabLoginResult, Task> onComplete = null,
            Func<PlayFabLoginResult, Task> onError = null)
        {
            PlayFabAsync.SetSettings();

            PlayFabLoginResult data = await loginAction;
            if (!data.IsOk)
            {
                if (onError != null)
                {
                    await onError(data);
                }

                return;
            }

            var result = data.Result;

            // Session state is stored before onComplete so callbacks run against the new session.
            SessionData.SessionTicket = result.SessionTicket;
            SessionData.Id = result.PlayFabId;
            SessionData.IsInit = true;

            string welcomeString = (result.NewlyCreated ? "Nice to meet you, " : "Welcome back, ") + result.PlayFabId;
            Debug.Log("PlayFAB: Logged in successfully. " + welcomeString);
            Debug.Log("PlayFAB: Session ticket received.");

            if (onComplete != null)
            {
                await onComplete(data);
            }
        }

        /// <summary>
        /// No callbacks are passed, so a failed custom-ID login is silent here.
        /// </summary>
        private Task LoginWithCustomId()
        {
            return Login(PlayFabAsync.LoginWithCustomId(Data.LocalPlayerGuid));
        }

        private async Task LinkCustomIdIfNeeded(PlayFabLoginResult result)
        {
            // A missing AccountInfo or CustomIdInfo yields null, which counts as a mismatch and
            // triggers the link.
            if (result.Result.InfoResultPayload.AccountInfo?.CustomIdInfo?.CustomId != Data.LocalPlayerGuid)
            {
                await PlayFabAsync.LinkCustomId(Data.LocalPlayerGuid, true);
            }
        }

        private async Task CreateNewAccountAndLink(PlayFabLoginResult result)
        {
            // Only AccountNotFound is recovered from; any other error throws out of Authenticate
            // or SyncWithRemote.
            if (result.AccountNotFound)
            {
                // The custom-ID login comes first so that the social link is made from that new
                // session.
                await LoginWithCustomId();
                await SocialNetwork.LinkAccountToPlayFab(true);

                SocialNetworkLinkedNewAccount.Dispatch();
            }
            else
            {
                throw new Exception($"Unexpected error came from PlayFab: {result.Error}");
            }
        }
    }
}
