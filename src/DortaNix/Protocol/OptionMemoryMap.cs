/*
 * Holds byte offsets, field lengths and bit masks for the radio's option memory block, with
 * separate entries where the D890 and legacy layouts differ.
 */
namespace DortaNix.Protocol;

public static class OptionMemoryMap
{
    public const int FullTestModeOffset = 0x02;
    public const int BandModeOffset = 0x03;
    public const int ChineseOffset = 0x04;
    public const int FlagsOffset = 0x06;

    /// <summary>
    /// Each mask selects one bit: 0x01 is bit 0, 0x02 is bit 1 and 0x08 is bit 3.
    /// </summary>
    public const byte BandSelectMask = 0x01;
    public const byte D890AesReadMask = 0x02;
    public const byte D890AesEnableMask = 0x08;

    public const int ModelOffset = 0x10;
    public const int ModelLength = 0x10;

    public const int ProgramPasswordOffset = 0x28;
    /// <summary>
    /// The 8-byte D890 password spans 0x28 to 0x2F and overlaps the legacy area code at 0x2C. The
    /// 4-byte legacy password ends where that code begins.
    /// </summary>
    public const int D890ProgramPasswordLength = 8;
    public const int LegacyProgramPasswordLength = 4;
    public const int LegacyAreaCodeOffset = 0x2C;
    public const int LegacyAreaCodeLength = 4;

    public const int InternalSerialOffset = 0x30;
    public const int InternalSerialLength = 0x10;

    public const int ProductionDateOffset = 0x40;
    public const int ProductionDateLength = 0x10;

    public const int LegacyManufactureCodeOffset = 0x50;
    public const int LegacyMaintenanceDateOffset = 0x60;
    public const int DealerCodeOffset = 0x70;
    public const int StockDateOffset = 0x80;
    public const int SellDateOffset = 0x90;
    public const int SellerOffset = 0xA0;
    /// <summary>
    /// The dealer fields sit back to back every 0x10 from 0x70, so the seller field ends at 0xAF,
    /// just before the maintenance description.
    /// </summary>
    public const int DealerFieldLength = 0x10;

    public const int LegacyMaintenanceDescriptionOffset = 0xB0;
    public const int LegacyServiceFieldLength = 0x10;
}
