using System.Runtime.InteropServices;

/// <summary>
/// The native result block of the genetic algorithm, laid out at the byte offsets that
/// DrawInTekla.Draw reads. Profiles are NUL-terminated ANSI strings; the per-floor column
/// profiles hold 16 chars a floor for up to 12 floors, slot 0 being the top floor.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 484)]
public unsafe struct _GaResult {
    [FieldOffset(0)] public float countXLessTwo;
    [FieldOffset(12)] public fixed sbyte secondaryProfile[20];
    [FieldOffset(32)] public fixed sbyte primaryProfile[20];
    [FieldOffset(52)] public int layout;
    [FieldOffset(60)] public int countY;
    [FieldOffset(64)] public int floorCount;
    [FieldOffset(68)] public fixed sbyte innerColumnProfile[12 * 16];
    [FieldOffset(268)] public fixed sbyte columnProfile[12 * 16];
    [FieldOffset(468)] public int floorHeight;
    [FieldOffset(472)] public int widthX;
    [FieldOffset(476)] public int depthY;
    [FieldOffset(480)] public float middleY;
}
