/*
 * Declares a protobuf enum of status codes; each OriginalName attribute gives the member's name as
 * written in the proto definition, which protobuf reflection uses.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
namespace LanvoVel.FrameServer.Protocol {

  #region Enums
  public enum StatusCode {
    /// <summary>
    /// Zero is the protobuf default enum value, so an unset status field reads as UnknownError.
    /// </summary>
    [pbr::OriginalName("UnknownError")] UnknownError = 0,
    [pbr::OriginalName("Ok")] Ok = 1,
    [pbr::OriginalName("ErrorWrongState")] ErrorWrongState = 2,
    [pbr::OriginalName("ErrorWrongArgs")] ErrorWrongArgs = 3,
    /// <summary>
    /// Numbering jumps from 3 to 7, so no member is defined for values 4 to 6.
    /// </summary>
    [pbr::OriginalName("CheatsDisabled")] CheatsDisabled = 7,
    [pbr::OriginalName("AuthError")] AuthError = 8,
    [pbr::OriginalName("InternalError")] InternalError = 9,
    [pbr::OriginalName("PlayFabError")] PlayFabError = 10,
    [pbr::OriginalName("WrongDeveloperKey")] WrongDeveloperKey = 11,
  }

  #endregion
}
