namespace CydeNex.Service.EventData
{
    /// <summary>
    /// The live state (0x80, 36 bytes).
    /// </summary>
    public class CydeNexInfoData : CydeNexStandData
    {
        /// <summary>
        /// Offsets 0–23 hold twelve 16-bit words, 24–31 Lat and Lng, 32 Num, 33–34 Voltage, 35
        /// FlyStatus.
        /// </summary>
        public const int Length = 36;

        public short Pitch { get; }
        public short Roll { get; }
        public short Yaw { get; }
        public ushort Ch1 { get; }
        public ushort Ch2 { get; }
        public ushort Ch3 { get; }
        public ushort Ch4 { get; }
        public ushort Ch5 { get; }
        public ushort Ch6 { get; }
        public ushort Ch7 { get; }
        public ushort Ch8 { get; }
        public short Alt { get; }
        /// <summary>Degrees; sent in 1e-7 degree.</summary>
        public double Lat { get; }
        public double Lng { get; }
        public byte Num { get; }
        /// <summary>Volts; sent in 0.01 V.</summary>
        public double Voltage { get; }
        public byte FlyStatus { get; }

        /// <summary>
        /// data needs at least Length bytes, or data[35] throws IndexOutOfRangeException.
        /// </summary>
        public CydeNexInfoData(byte[] data) : base(0x80, data)
        {
            // The cast reinterprets the unsigned word as signed, so 0xFFFD gives -3.
            Pitch = (short)UInt16At(0);
            Roll = (short)UInt16At(2);
            Yaw = (short)UInt16At(4);
            Ch1 = UInt16At(6);
            Ch2 = UInt16At(8);
            Ch3 = UInt16At(10);
            Ch4 = UInt16At(12);
            Ch5 = UInt16At(14);
            Ch6 = UInt16At(16);
            Ch7 = UInt16At(18);
            Ch8 = UInt16At(20);
            Alt = (short)UInt16At(22);
            // -338688000 / 1e7 gives -33.8688.
            Lat = Int32At(24) / 1e7;
            Lng = Int32At(28) / 1e7;
            Num = data[32];
            // The only word at an odd offset; 1185 gives 11.85 V.
            Voltage = UInt16At(33) / 100.0;
            FlyStatus = data[35];
        }
    }
}
