namespace CydeNex.Model
{
    /// <summary>
    /// The eight one-byte settings, as the controller reports them (AirCraft) or as they are edited (AirCraftSetting).
    /// </summary>
    public abstract class SettingValues : NotifyObject
    {
        /// <summary>
        /// The order of the 0x85 frame minus AirType, which sits third there (data[2]) and lives in
        /// AirCraft.
        /// </summary>
        private byte _sensitivity, _attitudeSensitivity, _batteryType, _flyHeight;
        private byte _warningVoltage, _landingVoltage, _returnHeight, _returnSpeed;

        /// <summary>
        /// Each value is the raw byte (0–255) with no scaling here; the test device reports
        /// WarningVoltage as 108.
        /// </summary>
        public byte Sensitivity { get { return _sensitivity; } set { Set(ref _sensitivity, value); } }
        public byte AttitudeSensitivity { get { return _attitudeSensitivity; } set { Set(ref _attitudeSensitivity, value); } }
        public byte BatteryType { get { return _batteryType; } set { Set(ref _batteryType, value); } }
        public byte FlyHeight { get { return _flyHeight; } set { Set(ref _flyHeight, value); } }
        public byte WarningVoltage { get { return _warningVoltage; } set { Set(ref _warningVoltage, value); } }
        public byte LandingVoltage { get { return _landingVoltage; } set { Set(ref _landingVoltage, value); } }
        public byte ReturnHeight { get { return _returnHeight; } set { Set(ref _returnHeight, value); } }
        public byte ReturnSpeed { get { return _returnSpeed; } set { Set(ref _returnSpeed, value); } }
    }
}
