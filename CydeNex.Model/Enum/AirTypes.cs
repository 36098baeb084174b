namespace CydeNex.Model.Enum
{
    /// <summary>
    /// The air frame types, by the code the controller uses (UtilConfig.GetAirType maps each to its image).
    /// </summary>
    public enum AirTypes
    {
        Type01 = 0x01,
        Type02 = 0x02,
        Type03 = 0x03,
        Type04 = 0x04,
        Type05 = 0x05,
        Type06 = 0x06,
        Type07 = 0x07,
        Type08 = 0x08,
        Type09 = 0x09,
        Type10 = 0x0A,
        Type11 = 0x0B
    }
}
