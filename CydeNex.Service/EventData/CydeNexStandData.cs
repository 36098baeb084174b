namespace CydeNex.Service.EventData
{
    /// <summary>
    /// A frame's command and data bytes.
    /// </summary>
    public class CydeNexStandData
    {
        public byte Cmd { get; set; }
        public byte[] Data { get; set; }

        public CydeNexStandData(byte cmd, byte[] data)
        {
            Cmd = cmd;
            Data = data;
        }

        /// <summary>
        /// The little-endian unsigned 16-bit value at index.
        /// </summary>
        protected ushort UInt16At(int index)
        {
            return (ushort)(Data[index] | Data[index + 1] << 8);
        }

        protected int Int32At(int index)
        {
            return Data[index] | Data[index + 1] << 8 | Data[index + 2] << 16 | Data[index + 3] << 24;
        }
    }
}
