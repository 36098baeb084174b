/*
 * Checks INIOperation on a file in a fresh temp directory: a read before the file exists gives the
 * default, and writes replace a key in place, add new keys to their own section and new sections
 * at the end.
 */
using CydeNex.Tools;
using Xunit;

namespace CydeNex.Tests;

public class INIOperationTests
{
    [Fact]
    public void MissingGivesDefaultAndAWriteKeepsTheRest()
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "config.ini");
        Assert.Equal("com3", INIOperation.INIGetStringValue(path, "setting", "com", "com3"));

        INIOperation.INIWriteValue(path, "setting", "com", "COM4");
        INIOperation.INIWriteValue(path, "other", "key", "x");
        INIOperation.INIWriteValue(path, "setting", "baud", "57600");
        INIOperation.INIWriteValue(path, "setting", "com", "COM5");

        Assert.Equal("COM5", INIOperation.INIGetStringValue(path, "setting", "com", "com3"));
        Assert.Equal("57600", INIOperation.INIGetStringValue(path, "setting", "baud", "9600"));
        Assert.Equal("x", INIOperation.INIGetStringValue(path, "other", "key", ""));
        Assert.Equal("9600", INIOperation.INIGetStringValue(path, "other", "baud", "9600"));
        // COM5 replaced COM4 on its line, and baud joined [setting] ahead of [other] though
        // written after it.
        Assert.Equal(["[setting]", "com=COM5", "baud=57600", "[other]", "key=x"], File.ReadAllLines(path));
    }
}
