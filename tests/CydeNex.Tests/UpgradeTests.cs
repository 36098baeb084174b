using CydeNex.Service.Impl;
using CydeNex.Service.Utils;
using Xunit;

namespace CydeNex.Tests;

/// <summary>
/// The firmware upgrade in MainWindow's order: 0x06, wait for 0x86, pause, '1', upload, '4', resume.
/// </summary>
public class UpgradeTests
{
    static void Upgrade(Link link, string path, Action<MessageResult> check)
    {
        link.Send(DataProcess.getCmdBuffer(0x06));
        Assert.Equal(0x86, link.Next().Cmd);
        link.Data.PauseStandWork();
        link.Send(0x31);
        check(link.Data.YmodemUploadFile(path));
        link.Send(0x34);
        link.Data.ResumeStandWork();
        link.Send(DataProcess.getCmdBuffer(0x05));
        Assert.Equal(0x85, link.Next().Cmd);
    }

    [Fact]
    public void FileArrivesWithProgressInOrder()
    {
        using var link = new Link("");
        // 2 * 1024 + 700 = 2748 bytes, which three 1024-byte blocks cover, matching the Max of 3
        // expected below.
        byte[] firmware = new byte[2 * 1024 + 700];
        new Random(7).NextBytes(firmware);
        string path = Path.Combine(link.Dir, "fw.bin");
        File.WriteAllBytes(path, firmware);

        Upgrade(link, path, result => Assert.True(result.Status, result.Message));

        Assert.Equal(firmware, File.ReadAllBytes(Path.Combine(link.OutDir, "fw.bin")));
        // Step 1 is reported once with value 0, step 2 once per block up to 3, and steps 3 and 4
        // without counts.
        Assert.Equal(["1 3 0", "2 3 1", "2 3 2", "2 3 3", "3", "4"],
            link.Steps.Select(s => s.Step < 3 ? $"{s.Step} {s.Max} {s.Value}" : $"{s.Step}"));
    }

    [Fact]
    public void MissingFileFailsAndTheLinkStillAnswers()
    {
        using var link = new Link("");
        Upgrade(link, Path.Combine(link.Dir, "none.bin"), result =>
        {
            Assert.False(result.Status);
            Assert.Contains("none.bin", result.Message);
        });
        // A missing file fails before any step is raised.
        Assert.Empty(link.Steps);
    }
}
