/*
 * Maps codeplug header model identifiers to profiles with a display name and band modes, where
 * each profile takes its modes from the RadioProfiles entry with the given id.
 */
namespace DortaNix.Models;

public sealed record RdtCodeplugProfile(
    string Id,
    string DisplayName,
    IReadOnlyList<string> HeaderModelIdentifiers,
    IReadOnlyList<BandMode> BandModes);

public static class RdtCodeplugProfiles
{
    /// <summary>
    /// This uses First, so an id that is absent from RadioProfiles.All throws during static
    /// initialisation. The D878UV profile reads the modes of the D878UV2 entry.
    /// </summary>
    private static IReadOnlyList<BandMode> ModesFor(string radioProfileId) =>
        RadioProfiles.All.First(p => p.Id == radioProfileId).BandModes;

    public static readonly IReadOnlyList<RdtCodeplugProfile> All = new[]
    {
        new RdtCodeplugProfile(
            "D168UV",
            "AT-D168UV / D168UV Pro",
            new[] { "D168UV" },
            ModesFor("D168UV")),
        new RdtCodeplugProfile(
            "D578UV",
            "AT-D578UV / D578UVII",
            new[] { "D578UV", "D578UVII", "D578UV2" },
            ModesFor("D578UV")),
        new RdtCodeplugProfile(
            "D878UV",
            "AT-D878UV / D878UVII / UVII Plus",
            new[] { "D878UV", "D878UVII", "D878UV2" },
            ModesFor("D878UV2")),
        new RdtCodeplugProfile(
            "D890UV",
            "AT-D890UV",
            new[] { "D890UV" },
            ModesFor("D890UV")),
    };

    public static RdtCodeplugProfile? FindByHeaderModel(string rawModelIdentifier)
    {
        // Both sides are normalized, so "d878uv-ii" matches the alias "D878UVII". The first
        // matching profile in list order is returned, or null if none matches.
        var normalized = Normalize(rawModelIdentifier);
        return All.FirstOrDefault(profile =>
            profile.HeaderModelIdentifiers.Any(alias =>
                string.Equals(Normalize(alias), normalized, StringComparison.Ordinal)));
    }

    /// <summary>
    /// Keeps only letters and digits and upper-cases them invariantly, so "D578 UV 2" becomes
    /// "D578UV2".
    /// </summary>
    private static string Normalize(string value) =>
        new(value.Where(char.IsLetterOrDigit).Select(char.ToUpperInvariant).ToArray());
}
