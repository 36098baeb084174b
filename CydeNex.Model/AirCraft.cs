namespace CydeNex.Model
{
    /// <summary>
    /// The flight controller's state as the window shows it: live values (0x80), settings and air type (0x85) and error
    /// flags (0x8F).
    /// </summary>
    public class AirCraft : SettingValues
    {
        /// <summary>
        /// Signed as sent, so a nose-down pitch reads below zero; the test sends Pitch=-3 and
        /// Alt=-12.
        /// </summary>
        private short _pitch, _roll, _yaw, _alt;
        /// <summary>
        /// Raw 16-bit channel values with no scaling; channels the device does not report stay 0.
        /// </summary>
        private ushort _ch1, _ch2, _ch3, _ch4, _ch5, _ch6, _ch7, _ch8;
        private double _lat, _lng;
        private float _voltage;
        private byte _num, _flyStatus, _airType;
        private byte _error01, _error02, _error03, _error04;

        public short Pitch { get { return _pitch; } set { Set(ref _pitch, value); } }
        public short Roll { get { return _roll; } set { Set(ref _roll, value); } }
        public short Yaw { get { return _yaw; } set { Set(ref _yaw, value); } }
        public ushort Ch1 { get { return _ch1; } set { Set(ref _ch1, value); } }
        public ushort Ch2 { get { return _ch2; } set { Set(ref _ch2, value); } }
        public ushort Ch3 { get { return _ch3; } set { Set(ref _ch3, value); } }
        public ushort Ch4 { get { return _ch4; } set { Set(ref _ch4, value); } }
        public ushort Ch5 { get { return _ch5; } set { Set(ref _ch5, value); } }
        public ushort Ch6 { get { return _ch6; } set { Set(ref _ch6, value); } }
        public ushort Ch7 { get { return _ch7; } set { Set(ref _ch7, value); } }
        public ushort Ch8 { get { return _ch8; } set { Set(ref _ch8, value); } }
        public short Alt { get { return _alt; } set { Set(ref _alt, value); } }
        /// <summary>
        /// Degrees, already scaled down from the 1e-7 units of the 0x80 frame.
        /// </summary>
        public double Lat { get { return _lat; } set { Set(ref _lat, value); } }
        public double Lng { get { return _lng; } set { Set(ref _lng, value); } }
        public byte Num { get { return _num; } set { Set(ref _num, value); } }
        /// <summary>
        /// float, while CydeNexInfoData gives a double, so whatever copies one into the other
        /// narrows it.
        /// </summary>
        public float Voltage { get { return _voltage; } set { Set(ref _voltage, value); } }
        public byte FlyStatus { get { return _flyStatus; } set { Set(ref _flyStatus, value); } }

        /// <summary>
        /// Held here rather than in SettingValues, so it is not one of the eight edited settings;
        /// the controller takes it by its own command (0x04).
        /// </summary>
        public byte AirType { get { return _airType; } set { Set(ref _airType, value); } }

        /// <summary>
        /// The four 0x8F data bytes in order; the test frame carries 0, 36, 1, 128.
        /// </summary>
        public byte Error01 { get { return _error01; } set { Set(ref _error01, value); } }
        public byte Error02 { get { return _error02; } set { Set(ref _error02, value); } }
        public byte Error03 { get { return _error03; } set { Set(ref _error03, value); } }
        public byte Error04 { get { return _error04; } set { Set(ref _error04, value); } }

        /// <summary>
        /// The values the user edits and sends back to the controller.
        /// </summary>
        public AirCraftSetting Children { get; } = new AirCraftSetting();
    }
}
