/*
 * Pins the marshaled sizes and two field offsets of the native structs, plus the starting values
 * and aliases of the entity enums and the registry.
 */
using System.Runtime.InteropServices;
using Xunit;

public class EntityTests
{
    [Fact]
    public void NativeStructsHaveTheirHeaderSizes()
    {
        Assert.Equal(40, Marshal.SizeOf<NativeStructs.RelocationEntry>());
        Assert.Equal(40, Marshal.SizeOf<NativeStructs.SymbolEntry>());
        Assert.Equal(240, Marshal.SizeOf<NativeStructs.ExtendedHeader>());
        Assert.Equal(224, Marshal.SizeOf<NativeStructs.ImageHeader>());
        Assert.Equal(64, Marshal.SizeOf<NativeStructs.Table>());
        Assert.Equal(24, Marshal.SizeOf<NativeStructs.SectionEntry>());
        Assert.Equal(20, Marshal.SizeOf<NativeStructs.FileHeader>());
        Assert.Equal(8, Marshal.SizeOf<NativeStructs.Pair>());
        // Offset 60 in the 64-byte Table leaves NewHeaderOffset within the last four bytes.
        Assert.Equal(60, (int)Marshal.OffsetOf<NativeStructs.Table>("NewHeaderOffset"));
        Assert.Equal(4, (int)Marshal.OffsetOf<NativeStructs.SectionEntry>("Range"));
    }

    [Fact]
    public void EntitiesStartAtTheirDefaults()
    {
        ArchiveEntry entry = new ArchiveEntry();
        Assert.Equal(Status.Unknown, entry.Kind);
        // A fresh Kind equals both Unknown and Default, so those two names share one value.
        Assert.Equal(Status.Default, entry.Kind);
        Assert.Equal(Status.Succeeded, Status.Done);
        Assert.Equal(2, (int)Mode.ReadWrite);
        Assert.NotNull(Registry.Default);
    }
}
