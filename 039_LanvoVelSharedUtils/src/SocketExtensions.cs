using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace LanvoVel.Shared.Utils
{
    public static class SocketExtensions
    {
        /// <summary>
        /// Receives up to size bytes into buffer at offset; the task gives the count received,
        /// 0 when the other side has closed the connection.
        /// </summary>
        public static Task<int> ReceiveAsync(this Socket socket, byte[] buffer, int offset, int size, SocketFlags flags)
        {
            return socket.ReceiveAsync(new ArraySegment<byte>(buffer, offset, size), flags);
        }
    }
}
