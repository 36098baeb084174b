using System.Collections.Concurrent;
using System.Diagnostics;
using CydeNex.Service.EventData;
using CydeNex.Service.Events;
using CydeNex.Service.Impl;
using Xunit;

// DataProcess is one instance for the whole program, so the tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CydeNex.Tests;

/// <summary>
/// A socat pair of serial ports: DataProcess connected to A as MainWindow connects it, and on B the device stand-in
/// started with the given state, or nothing for a test that talks on B itself.
/// </summary>
public sealed class Link : IDisposable
{
    public readonly string Dir = Directory.CreateTempSubdirectory().FullName;
    public readonly DataProcess Data = DataProcess.GetInstance();
    public readonly List<OnRecivedUpdateCmdEventArgs> Steps = [];
    readonly BlockingCollection<CydeNexStandData> _frames = [];
    readonly List<Process> _processes = [];

    public string PortB => Path.Combine(Dir, "B");
    public string OutDir => Path.Combine(Dir, "out");

    public Link(string? state = null)
    {
        Start("socat", $"pty,raw,echo=0,link={Dir}/A pty,raw,echo=0,link={PortB}");
        for (int i = 0; i < 100 && !File.Exists(PortB); i++)
            Thread.Sleep(50);
        if (state != null)
        {
            File.WriteAllText(Path.Combine(Dir, "state.ini"), state);
            Directory.CreateDirectory(OutDir);
            var device = Start("dotnet", $"{AppContext.BaseDirectory}Device.dll {PortB} {Dir}/state.ini {OutDir}");
            Assert.StartsWith("Device ready", device.StandardOutput.ReadLine());
        }
        Data.OnRecivedStandCmd += OnFrame;
        Data.OnRecivedUpdateCmd += OnStep;
        Assert.True(Data.ConnectToDevice(Path.Combine(Dir, "A"), "57600"));
    }

    Process Start(string file, string arguments)
    {
        var process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true })!;
        _processes.Add(process);
        return process;
    }

    void OnFrame(object? sender, OnRecivedStandCmdEventArgs e) => _frames.Add(e.Data);

    void OnStep(object? sender, OnRecivedUpdateCmdEventArgs e) => Steps.Add(e);

    public void Send(params byte[] bytes) => Data.SendData(bytes, 0, bytes.Length);

    public CydeNexStandData Next()
    {
        Assert.True(_frames.TryTake(out var frame, 5000), "no frame came");
        return frame!;
    }

    public bool NoMoreFrames() => !_frames.TryTake(out _, 300);

    public void Dispose()
    {
        Data.OnRecivedStandCmd -= OnFrame;
        Data.OnRecivedUpdateCmd -= OnStep;
        Data.DisConnectDevice();
        foreach (var process in _processes)
        {
            process.Kill(true);
            process.WaitForExit();
        }
        Directory.Delete(Dir, true);
    }
}
