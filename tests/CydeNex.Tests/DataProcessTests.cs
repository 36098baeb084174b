using System.IO.Ports;
using CydeNex.Service.EventData;
using CydeNex.Service.Impl;
using Xunit;

namespace CydeNex.Tests;

/// <summary>
/// The serial link as MainWindow drives it, with the device stand-in or a plain port at the other end.
/// </summary>
public class DataProcessTests
{
    const string State = """
        [settings]
        Sensitivity=50
        AttitudeSensitivity=40
        AirType=3
        BatteryType=2
        FlyHeight=30
        WarningVoltage=108
        LandingVoltage=105
        ReturnHeight=40
        ReturnSpeed=5
        [telemetry]
        Pitch=-3
        Roll=2
        Yaw=178
        Ch1=1500
        Ch4=1100
        Ch8=2000
        Alt=-12
        Lat=-33.8688
        Lng=151.2093
        Num=9
        Voltage=11.85
        FlyStatus=2
        [errors]
        Error01=0
        Error02=36
        Error03=1
        Error04=128
        """;

    [Fact]
    public void ReadGetsTheDeviceState()
    {
        using var link = new Link(State);
        // Command 0x05 carries no data, and its answer is expected as three frames in this order:
        // type, info, then errors.
        link.Send(DataProcess.getCmdBuffer(0x05));

        var type = Assert.IsType<CydeNexTypeData>(link.Next());
        Assert.Equal([50, 40, 3, 2, 30, 108, 105, 40, 5], new[] { type.Sensitivity, type.AttitudeSensitivity, type.AirType,
            type.BatteryType, type.FlyHeight, type.WarningVoltage, type.LandingVoltage, type.ReturnHeight, type.ReturnSpeed });
        var info = Assert.IsType<CydeNexInfoData>(link.Next());
        Assert.Equal([-3, 2, 178, -12], new[] { info.Pitch, info.Roll, info.Yaw, info.Alt });
        // Ch2, Ch3 and Ch5 to Ch7 are absent from State and are expected as 0.
        Assert.Equal([1500, 0, 0, 1100, 0, 0, 0, 2000], new[] { info.Ch1, info.Ch2, info.Ch3, info.Ch4, info.Ch5, info.Ch6, info.Ch7, info.Ch8 });
        Assert.Equal([-33.8688, 151.2093, 11.85], new[] { info.Lat, info.Lng, info.Voltage });
        Assert.Equal([9, 2], new[] { info.Num, info.FlyStatus });
        var errors = link.Next();
        Assert.Equal(0x8F, errors.Cmd);
        Assert.Equal([0, 36, 1, 128], errors.Data);
    }

    [Fact]
    public void SettingAndAirTypeSentAreReadBack()
    {
        using var link = new Link(State);
        link.Send(DataProcess.getCmdBuffer(0x0C, 77));
        link.Send(DataProcess.getCmdBuffer(0x04, 9));
        link.Send(DataProcess.getCmdBuffer(0x05));

        var type = Assert.IsType<CydeNexTypeData>(link.Next());
        // 77 and 9 came from the two writes above, while ReturnSpeed stays at State's 5.
        Assert.Equal(77, type.ReturnHeight);
        Assert.Equal(9, type.AirType);
        Assert.Equal(5, type.ReturnSpeed);
    }

    [Fact]
    public void FramesAreBuiltAsTheProtocolSays()
    {
        // Layout is 0xAA, command, data length, data, then a sum that leaves out 0xAA: 0x01 + 0x01
        // + 0x32 = 0x34, and 0x05 + 0x00 = 0x05.
        Assert.Equal([0xAA, 0x01, 0x01, 0x32, 0x34], DataProcess.getCmdBuffer(0x01, 0x32));
        Assert.Equal([0xAA, 0x05, 0x00, 0x05], DataProcess.getCmdBuffer(0x05));
    }

    [Fact]
    public void NoiseAndBadSumsAreSkippedAndSplitFramesJoined()
    {
        using var link = new Link();
        using var peer = new SerialPort(link.PortB);
        peer.Open();
        // Two stray bytes, then a whole 0x8F frame whose sum byte is 0x00 where 0x8F + 4 + 1 + 2 +
        // 3 + 4 gives 0x9D, so it must be dropped.
        byte[] noise = [0x00, 0x13, 0xAA, 0x8F, 0x04, 1, 2, 3, 4, 0x00];
        // Sums check: 0x8F + 4 + 5 + 6 + 7 + 8 = 0xAD, and 0x80 + 0x01 + 0x07 = 0x88.
        byte[] good = [0xAA, 0x8F, 0x04, 5, 6, 7, 8, 0xAD, 0xAA, 0x80, 0x01, 0x07, 0x88];
        // The first write stops after header, command, length and one data byte; the pause lets
        // the rest come later, so the receiver has to join it.
        peer.Write([.. noise, .. good[..4]], 0, noise.Length + 4);
        Thread.Sleep(200);
        peer.Write(good, 4, good.Length - 4);

        var errors = link.Next();
        Assert.Equal([0x8F, 5, 6, 7, 8], [errors.Cmd, .. errors.Data]);
        var shortInfo = link.Next();
        // This 0x80 frame carries a single data byte and is expected as a plain frame with its
        // command kept, not as CydeNexInfoData.
        Assert.IsNotType<CydeNexInfoData>(shortInfo);
        Assert.Equal(0x80, shortInfo.Cmd);
        // Waits 300 ms to show the noise gave no frame beyond the two good ones.
        Assert.True(link.NoMoreFrames());
    }

    [Fact]
    public void APortThatCannotOpenLeavesTheLinkClosed()
    {
        var data = DataProcess.GetInstance();
        Assert.False(data.ConnectToDevice("/nonexistent/port", "57600"));
        byte[] read = DataProcess.getCmdBuffer(0x05);
        // Passes only if sending on the link that failed to open throws nothing.
        data.SendData(read, 0, read.Length);
    }
}
