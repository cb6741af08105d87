/*
 * Tests the models: how profiles are listed per family, how a backup file round-trips, how
 * malformed files are rejected, how text fields are read from an option image, and how codeplug
 * header lookup picks a band mode. Each test builds its image as a byte array, using Write to
 * place Latin1 text at the OptionMemoryMap offsets, and exchanges backups through temporary files.
 */
using System.Text;
using DortaNix.Models;
using DortaNix.Protocol;

namespace DortaNix.Tests;

public class ModelsTests
{
    [Fact]
    public void FamilyListsItsProfilesAndMarksProvisionalOnes()
    {
        var d890 = RadioProfiles.ForFamily(RadioFamily.D890D590).ToList();

        Assert.Equal(new[] { "D890UV", "D590UV" }, d890.Select(p => p.Id));
        Assert.Equal("AT-D890UV", d890[0].ToString());
        Assert.Equal("AT-D590UV (provisional)", d890[1].ToString());
        // The two families together account for every profile in All.
        Assert.Equal(RadioProfiles.All.Count, d890.Count + RadioProfiles.ForFamily(RadioFamily.LegacyAnyTone).Count());
    }

    [Fact]
    public void BackupRoundTripsStateAndEscapedText()
    {
        // Each byte holds its own index, so a shifted or lost byte shows up in the round-trip
        // comparison.
        var image = Enumerable.Range(0, RadioProfile.ImageSize).Select(i => (byte)i).ToArray();
        // Reading stops at the 0x00 and trims the spaces, so Model comes back as "D878UV" and the
        // junk is ignored.
        Write(image, OptionMemoryMap.ModelOffset, " D878UV \0junk");
        // The '=', backslash and newline must survive the line-based key=value file, and the 0xFF
        // ends the text, so the serial loads as "A=B\C" followed by a newline and "D".
        Write(image, OptionMemoryMap.InternalSerialOffset, "A=B\\C\nD\xFF");
        var state = new RadioOptionsState(RadioProfiles.All.Single(p => p.Id == "D878UV"), image);
        var path = Path.GetTempFileName();

        RadioProfileBackup.FromState(state).Save(path);
        var loaded = RadioProfileBackup.Load(path);

        Assert.Equal(("D878UV", "D878UV", "A=B\\C\nD", 0x02FA_0000u), (loaded.ProfileId, loaded.Model, loaded.InternalSerial, loaded.BaseAddress));
        Assert.Equal(image, loaded.Image);
    }

    [Fact]
    public void StateTextIsNullWhenFieldIsBlank()
    {
        var image = new byte[RadioProfile.ImageSize];
        Write(image, OptionMemoryMap.InternalSerialOffset, "   ");

        var state = new RadioOptionsState(RadioProfiles.All[0], image);

        Assert.Null(state.Model);
        Assert.Null(state.InternalSerial);
    }

    /// <summary>
    /// Each row breaks one part of the file: the first line, an empty ProfileId, or 510 hex
    /// characters where 512 are needed for 256 bytes.
    /// </summary>
    [Theory]
    [InlineData("NOT-A-PROFILE", "D878UV", 512, "not a TORRILIA")]
    [InlineData("TORRILIA-ATPROFILE-1", "", 512, "missing ProfileId")]
    [InlineData("TORRILIA-ATPROFILE-1", "D878UV", 510, "512 hex characters")]
    public void LoadRefusesBadFiles(string magic, string profileId, int hexLength, string reason)
    {
        var path = Path.GetTempFileName();
        File.WriteAllLines(path, [magic, "ProfileId=" + profileId, "Model=", "InternalSerial=", "BaseAddress=0", "Image=" + new string('0', hexLength)]);

        Assert.Contains(reason, Assert.Throws<InvalidDataException>(() => RadioProfileBackup.Load(path)).Message);
    }

    [Fact]
    public void SaveRefusesImageOfWrongSize()
    {
        var backup = new RadioProfileBackup { ProfileId = "D878UV", Image = new byte[10] };

        Assert.Throws<InvalidOperationException>(() => backup.Save(Path.GetTempFileName()));
    }

    [Fact]
    public void HeaderModelMatchesAliasOnLettersAndDigitsOnly()
    {
        // The match ignores case, spaces and hyphens, so "d578-uv ii" resolves to D578UV.
        Assert.Equal("D578UV", RdtCodeplugProfiles.FindByHeaderModel("d578-uv ii")?.Id);
        Assert.Equal("D878UV", RdtCodeplugProfiles.FindByHeaderModel("D878UV2")?.Id);
        Assert.Null(RdtCodeplugProfiles.FindByHeaderModel("D999UV"));
    }

    [Fact]
    public void CurrentBandModeIsTheProfileModeWithThatNumber()
    {
        var profile = RdtCodeplugProfiles.FindByHeaderModel("D890UV")!;

        Assert.Equal("NOAA", new RdtCodeplugInfo(profile, "D890UV", 7, 0).CurrentBandMode?.Description);
        Assert.Null(new RdtCodeplugInfo(profile, "D890UV", 6, 0).CurrentBandMode);
    }

    /// <summary>
    /// Latin1 maps each character up to 0xFF to that exact byte, so "\0" and "\xFF" land in the
    /// image unchanged.
    /// </summary>
    private static void Write(byte[] image, int offset, string text) =>
        Encoding.Latin1.GetBytes(text).CopyTo(image, offset);
}
