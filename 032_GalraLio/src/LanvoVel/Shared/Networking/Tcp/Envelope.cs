namespace LanvoVel.Shared.Networking.Tcp
{
    /// <summary>
    /// An encoded message as it goes on the wire: message type code, package id (to match the
    /// reply) and the message bytes.
    /// </summary>
    public class Envelope
    {
        public byte Code { get; }
        public int PackageId { get; }
        public byte[] Data { get; }

        public Envelope(byte code, int packageId, byte[] data)
        {
            Code = code;
            PackageId = packageId;
            Data = data;
        }
    }
}
