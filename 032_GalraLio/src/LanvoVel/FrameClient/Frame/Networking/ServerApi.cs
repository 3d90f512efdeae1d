/*
 * Implementation of IServerApi with no members of its own.
 */
using GalraLio.Shared;
using UnityEngine;

namespace LanvoVel.FrameClient.Frame.Networking
{
    public class ServerApi : IServerApi
    {
    }
}
