// Stand-in for the flight controller, which is a device and is not rebuilt here. It speaks shared/PROTOCOL.md over
// a serial port: `Device PORT STATEFILE OUTDIR`. Settings, telemetry and error bytes come from the INI state file
// (state.ini beside this file is a sample); it answers 0x05 with 0x85, 0x80 and 0x8F, keeps every setting and air
// type it is sent, and on 0x06 answers 0x86 and runs its loader: '1' receives one YMODEM file into OUTDIR, '4'
// goes back to frames.
using System.Globalization;
using System.IO.Ports;
using System.Text;
using CydeNex.Tools;

namespace Device;

public static class Program
{
    const byte SOH = 0x01, STX = 0x02, EOT = 0x04, ACK = 0x06, NAK = 0x15;

    static readonly string[] Settings = ["Sensitivity", "AttitudeSensitivity", "AirType", "BatteryType", "FlyHeight",
        "WarningVoltage", "LandingVoltage", "ReturnHeight", "ReturnSpeed"];

    // The command that sets each of Settings, in the same order.
    static readonly byte[] SettingCmds = [0x01, 0x02, 0x04, 0x03, 0x09, 0x0A, 0x0B, 0x0C, 0x0D];

    // Telemetry fields in frame order: key, size in bytes, and the factor from the state file's unit to the wire's.
    static readonly (string Key, int Size, double Scale)[] Telemetry =
    [
        ("Pitch", 2, 1), ("Roll", 2, 1), ("Yaw", 2, 1), ("Ch1", 2, 1), ("Ch2", 2, 1), ("Ch3", 2, 1), ("Ch4", 2, 1),
        ("Ch5", 2, 1), ("Ch6", 2, 1), ("Ch7", 2, 1), ("Ch8", 2, 1), ("Alt", 2, 1), ("Lat", 4, 1e7), ("Lng", 4, 1e7),
        ("Num", 1, 1), ("Voltage", 2, 100), ("FlyStatus", 1, 1),
    ];

    public static void Main(string[] args)
    {
        string state = args[1], outDir = args[2];
        string Value(string section, string key) => INIOperation.INIGetStringValue(state, section, key, "0");
        byte[] settings = Settings.Select(key => byte.Parse(Value("settings", key))).ToArray();
        byte[] telemetry = Telemetry.SelectMany(field =>
        {
            long raw = (long)Math.Round(double.Parse(Value("telemetry", field.Key), CultureInfo.InvariantCulture) * field.Scale);
            return Enumerable.Range(0, field.Size).Select(i => (byte)(raw >> 8 * i));
        }).ToArray();
        byte[] errors = Enumerable.Range(1, 4).Select(i => byte.Parse(Value("errors", "Error0" + i))).ToArray();

        using var port = new SerialPort(args[0]);
        port.Open();
        Console.WriteLine("Device ready on " + args[0]);
        while (true)
        {
            var (cmd, data) = ReadFrame(port);
            int setting = Array.IndexOf(SettingCmds, cmd);
            if (cmd == 0x05)
            {
                SendFrame(port, 0x85, settings);
                SendFrame(port, 0x80, telemetry);
                SendFrame(port, 0x8F, errors);
            }
            else if (cmd == 0x06)
            {
                SendFrame(port, 0x86, []);
                Load(port, outDir);
            }
            else if (setting >= 0 && data.Length == 1)
                settings[setting] = data[0];
        }
    }

    static int Read(SerialPort port, int timeout = SerialPort.InfiniteTimeout)
    {
        port.ReadTimeout = timeout;
        try
        {
            return port.ReadByte();
        }
        catch (TimeoutException)
        {
            return -1;
        }
    }

    static void Write(SerialPort port, params byte[] bytes) => port.Write(bytes, 0, bytes.Length);

    static (byte Cmd, byte[] Data) ReadFrame(SerialPort port)
    {
        while (true)
        {
            if (Read(port) != 0xAA)
                continue;
            byte cmd = (byte)Read(port);
            byte[] data = new byte[Read(port)];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)Read(port);
            if (Read(port) == ((cmd + data.Length + data.Sum(b => b)) & 0xFF))
                return (cmd, data);
        }
    }

    static void SendFrame(SerialPort port, byte cmd, byte[] data) =>
        Write(port, [0xAA, cmd, (byte)data.Length, .. data, (byte)(cmd + data.Length + data.Sum(b => b))]);

    // The loader: ignores all until '1', receives one YMODEM file, then waits for '4'; a '4' where a block should
    // start ends the loader without a file.
    static void Load(SerialPort port, string outDir)
    {
        while (Read(port) != '1')
        {
        }
        var file = new MemoryStream();
        string name = "";
        long size = 0;
        int expected = 0; // the next block's number, counted past 255; 0 while a block 0 is awaited
        Write(port, (byte)'C');
        while (true)
        {
            int head = Read(port, 1000);
            if (head < 0 && expected == 0)
                Write(port, (byte)'C');
            if (head == '4')
                return; // the firmware is started without a new file
            if (head == EOT)
            {
                Write(port, ACK, (byte)'C');
                expected = 0;
            }
            if (head != SOH && head != STX)
                continue;
            byte[] block = new byte[(head == SOH ? 128 : 1024) + 4];
            int got = 0;
            while (got < block.Length && Read(port, 1000) is int b and >= 0)
                block[got++] = (byte)b;
            byte[] data = block[2..^2];
            if (got < block.Length || block[0] != (byte)expected || block[1] != (byte)~expected || Crc(data) != (block[^2] << 8 | block[^1]))
            {
                Write(port, NAK);
                continue;
            }
            if (expected == 0 && data[0] == 0)
                break; // the closing empty block 0
            Write(port, ACK);
            if (expected == 0)
            {
                string[] fields = Encoding.ASCII.GetString(data).Split('\0');
                name = Path.GetFileName(fields[0]);
                size = long.Parse(fields[1]);
                Write(port, (byte)'C');
            }
            else
                file.Write(data);
            expected++;
        }
        File.WriteAllBytes(Path.Combine(outDir, name), file.ToArray()[..(int)size]);
        Write(port, ACK);
        while (Read(port) != '4')
        {
        }
    }

    // CRC-16/XMODEM, one bit of the data at a time.
    static int Crc(byte[] data)
    {
        int crc = 0;
        foreach (byte b in data)
            for (int i = 0, x = b << 8; i < 8; i++, x <<= 1)
                crc = ((crc ^ x) & 0x8000) != 0 ? (crc << 1 ^ 0x1021) & 0xFFFF : crc << 1 & 0xFFFF;
        return crc;
    }
}
