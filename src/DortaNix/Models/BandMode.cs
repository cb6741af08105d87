namespace DortaNix.Models;

/// <summary>
/// One band mode that a radio or codeplug profile offers, by its number in the option image.
/// </summary>
public sealed record BandMode(int Number, string Description);
