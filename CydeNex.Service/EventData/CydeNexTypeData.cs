namespace CydeNex.Service.EventData
{
    /// <summary>
    /// The settings (0x85, one byte each).
    /// </summary>
    public class CydeNexTypeData : CydeNexStandData
    {
        /// <summary>
        /// Nine bytes at data[0..8]; AirType is third, between AttitudeSensitivity and BatteryType.
        /// </summary>
        public const int Length = 9;

        public byte Sensitivity { get; }
        public byte AttitudeSensitivity { get; }
        public byte AirType { get; }
        public byte BatteryType { get; }
        public byte FlyHeight { get; }
        public byte WarningVoltage { get; }
        public byte LandingVoltage { get; }
        public byte ReturnHeight { get; }
        public byte ReturnSpeed { get; }

        /// <summary>
        /// Fewer than Length bytes throws IndexOutOfRangeException at the first missing index.
        /// </summary>
        public CydeNexTypeData(byte[] data) : base(0x85, data)
        {
            Sensitivity = data[0];
            AttitudeSensitivity = data[1];
            AirType = data[2];
            BatteryType = data[3];
            FlyHeight = data[4];
            WarningVoltage = data[5];
            LandingVoltage = data[6];
            ReturnHeight = data[7];
            ReturnSpeed = data[8];
        }
    }
}
