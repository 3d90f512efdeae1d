/*
 * Checks a proposed player name locally, returning failure with a localized message or success
 * with an empty message.
 */
using System.Threading.Tasks;
using Fenradex.Player;
using GalraLio.Shared.Localization;
using UnityEngine;

namespace Fenradex.Socials.Logic {
    internal sealed class PlayFabLocalNameValidator : IPlayerNameValidator {
        #region Implementation of IPlayerNameValidator

        private const int MinNameLength = 3;

        public async Task<UpdateNameResult> Validate(string name) {
            if (string.IsNullOrWhiteSpace(name)) {
                return new UpdateNameResult(false, L10n.Localize("labelNameEmptyError"));
            }

            // Length counts every char, spaces included: " ab" has length 3 and passes.
            if (name.Length < MinNameLength) {
                return new UpdateNameResult(false, L10n.Localize("labelNameLengthError", MinNameLength));
            }
            
            return new UpdateNameResult(true, string.Empty);
        }

        #endregion
    }
}
