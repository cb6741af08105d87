/*
 * Declares the two radio families, D890D590 and LegacyAnyTone, as enum values.
 */
namespace DortaNix.Models;

public enum RadioFamily
{
    D890D590,
    LegacyAnyTone,
}
