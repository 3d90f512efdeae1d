using System;
using Fenradex.Auth;
using strange.extensions.command.impl;
using UnityEngine;

namespace Fenradex.Socials.Logic.Commands {
    public class AuthenticateCommand : Command {
        [Inject]
        public IAuthenticator Authenticator { get; set; }

        /// <summary>
        /// Retain keeps the command alive across the await; on exception the command is failed and
        /// released, and the error is rethrown.
        /// </summary>
        public override async void Execute() {
            Retain();

            try {
                await Authenticator.Authenticate();
            } catch (Exception e) {
                Debug.LogError($"Error occured during Auth attempt: {e}");
                Fail();
                Release();
                throw;
            }

            Release();
        }
    }
}
