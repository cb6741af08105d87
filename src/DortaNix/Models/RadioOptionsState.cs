using System.Text;
using DortaNix.Protocol;

namespace DortaNix.Models;

/// <summary>
/// A radio's 256-byte option image as read under one profile, with the texts that the image holds.
/// </summary>
public sealed record RadioOptionsState(RadioProfile Profile, byte[] Image)
{
    public string? Model => ReadText(OptionMemoryMap.ModelOffset, OptionMemoryMap.ModelLength);
    public string? InternalSerial => ReadText(OptionMemoryMap.InternalSerialOffset, OptionMemoryMap.InternalSerialLength);

    /// <summary>
    /// The ASCII text of a field up to its first 0x00 or 0xFF byte, trimmed; null when that leaves nothing.
    /// </summary>
    private string? ReadText(int offset, int length)
    {
        var bytes = Image.Skip(offset).Take(length).TakeWhile(b => b != 0x00 && b != 0xFF).ToArray();
        var text = Encoding.ASCII.GetString(bytes).Trim();
        return text.Length == 0 ? null : text;
    }
}
