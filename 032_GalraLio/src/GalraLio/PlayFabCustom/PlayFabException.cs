/*
 * Exception wrapping a PlayFab error. ToString appends the error code and message to the standard
 * exception text.
 */
using System;
using UnityEngine;

namespace GalraLio.PlayFabCustom
{
    public class PlayFabException : Exception
    {
        public PlayFab.PlayFabError Error;

        public PlayFabException(PlayFab.PlayFabError error)
        {
            this.Error = error;
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {this.Error.Error}: {this.Error.ErrorMessage}";
        }
    }
}
