/*
 * Declares data-only types with no methods: option, registry, record and archive-entry holders,
 * status and mode enums, and fixed-layout structs that copy the headers of a Windows PE/COFF
 * executable byte for byte. The native structs chain in file order. The DOS header's last field
 * gives the offset of the signature and file header. The optional header's Magic picks the 32-bit
 * or 64-bit layout, and the section headers follow it. Nothing here reads, checks or fills these
 * fields.
 */
using System;
using System.Runtime.InteropServices;

public delegate void StreamHandler(string name, System.IO.Stream stream);



public class Options
{
    /// <summary>
    /// Members take the implicit values 0 to 4 in declaration order, so an unset Level is None and
    /// ordering comparisons follow the listed order.
    /// </summary>
    private enum Level
    {
        None,
        Low,
        Medium,
        High,
        Maximum,
    }

    internal FilterBase Config;

    private bool active;

    private static class Keys
    {
        public static readonly string KeyNameA;

        public static readonly string KeyNameB;

        public static readonly string KeyNameC;

        public static readonly string KeyNameD;
    }
}

public enum Mode
{
    Read,
    Write,
    ReadWrite,
}

public class Registry
{
    private ChecksumTable checksumTable;

    private Store store;

    private Cache cache;

    private ArchiveWriter archiveWriter;

    /// <summary>
    /// A single instance is created during type initialization, and every read of Default returns
    /// that same object.
    /// </summary>
    public static readonly Registry Default = new Registry();
}

public class RecordInfo
{
    public byte[] Payload;

    public string Title;

    public string Author;

    public System.DateTime CreatedAt;

    public System.DateTime ModifiedAt;

    public int Count;

    public LicenseStatus Owner;
}

/// <summary>
/// Several names share a value: Unknown and Default are 0, Pending and Start are 1, Failed and
/// Error are 6, and Succeeded and Done are 9. So Status.Error == Status.Failed is true, and
/// ToString on such a value may give either name. Numeric order differs from listing order, for
/// example Complete (4) sorts between Paused (3) and Finished (5).
/// </summary>
public enum Status
{
    Unknown = 0,
    Pending = 1,
    Complete = 4,
    Failed = 6, Error = 6,
    Cancelled = 7,

    Running = 2,
    Paused = 3,
    Succeeded = 9, Done = 9,
    Finished = 5,
    Skipped = 8,

    Default = 0,
    Start = 1

}

/// <summary>
/// The structs marked Pack = 1 get no padding, so reading raw file bytes into them puts each field
/// at its offset in the PE/COFF layout.
/// </summary>
internal static class NativeStructs
{
    /// <summary>
    /// Section header layout, 40 bytes: Name holds the eight name bytes read as one long. Every
    /// later field is naturally aligned, so default sequential layout adds no padding.
    /// </summary>
    public struct RelocationEntry
    {
        public long Name;
        public uint VirtualSize;

        public uint VirtualAddress;

        public uint SizeOfRawData;
        public uint PointerToRawData;
        public uint PointerToRelocations;
        public uint PointerToLinenumbers;

        public ushort NumberOfRelocations;
        public ushort NumberOfLinenumbers;
        public uint Characteristics;
    }

    /// <summary>
    /// Export directory layout, 40 bytes. Base is the first ordinal, and the last three Address
    /// fields are RVAs of parallel arrays of function addresses, name RVAs and name ordinals.
    /// </summary>
    public struct SymbolEntry
    {
        public uint Characteristics;
        public uint TimeDateStamp;
        public ushort MajorVersion;

        public ushort MinorVersion;

        public uint Name, Base;

        public uint NumberOfFunctions;
        public uint NumberOfNames, AddressOfFunctions;

        public uint AddressOfNames;

        public uint AddressOfNameOrdinals;
    }

    /// <summary>
    /// PE32+ optional header, 240 bytes, used when Magic is 0x20B. ImageBase and the four stack and
    /// heap sizes are 64-bit, and there is no BaseOfData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ExtendedHeader
    {
        public ushort Magic;
        public byte MajorLinkerVersion, MinorLinkerVersion;

        public uint SizeOfCode;
        public uint SizeOfInitializedData, SizeOfUninitializedData;

        public uint AddressOfEntryPoint;
        public uint BaseOfCode;
        public ulong ImageBase;

        public uint SectionAlignment, FileAlignment;

        public ushort MajorOperatingSystemVersion, MinorOperatingSystemVersion, MajorImageVersion, MinorImageVersion, MajorSubsystemVersion, MinorSubsystemVersion;

        public uint Win32VersionValue, SizeOfImage, SizeOfHeaders;
        public uint CheckSum;

        public ushort Subsystem;

        public ushort DllCharacteristics;

        public ulong SizeOfStackReserve, SizeOfStackCommit, SizeOfHeapReserve, SizeOfHeapCommit;

        public uint LoaderFlags, NumberOfRvaAndSizes;

        /// <summary>
        /// The sixteen directories sit in index order, from export (0) to reserved (15), so
        /// reordering them shifts every later one. Size check: 112 bytes of fixed fields plus 16 ×
        /// 8 bytes gives 240.
        /// </summary>
        public Pair ExportTable, ImportTable, ResourceTable, ExceptionTable, CertificateTable, BaseRelocationTable, Debug, Architecture, GlobalPtr, TlsTable, LoadConfigTable, BoundImport, ImportAddressTable, DelayImportDescriptor, ClrRuntimeHeader, Reserved;
    }

    /// <summary>
    /// PE32 optional header, 224 bytes, used when Magic is 0x10B. It has 96 bytes of 32-bit fields,
    /// including BaseOfData, plus 128 bytes of directories.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ImageHeader
    {
        public ushort Magic;
        public byte MajorLinkerVersion, MinorLinkerVersion;
        public uint SizeOfCode, SizeOfInitializedData;
        public uint SizeOfUninitializedData, AddressOfEntryPoint, BaseOfCode, BaseOfData, ImageBase, SectionAlignment;
        public uint FileAlignment;

        public ushort MajorOperatingSystemVersion, MinorOperatingSystemVersion, MajorImageVersion, MinorImageVersion, MajorSubsystemVersion, MinorSubsystemVersion;

        public uint Win32VersionValue, SizeOfImage, SizeOfHeaders, CheckSum;

        public ushort Subsystem, DllCharacteristics;
        public uint SizeOfStackReserve, SizeOfStackCommit, SizeOfHeapReserve, SizeOfHeapCommit, LoaderFlags, NumberOfRvaAndSizes;
        public Pair ExportTable, ImportTable, ResourceTable, ExceptionTable, CertificateTable, BaseRelocationTable, Debug, Architecture, GlobalPtr, TlsTable, LoadConfigTable, BoundImport, ImportAddressTable, DelayImportDescriptor, ClrRuntimeHeader, Reserved;
    }

    /// <summary>
    /// DOS header, 64 bytes: thirty ushort fields fill 60 bytes, so NewHeaderOffset sits at offset
    /// 0x3C and holds the file offset of the PE signature.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Table
    {
        public ushort Magic;
        public ushort BytesOnLastPage;
        public ushort PagesInFile;
        public ushort Relocations;
        public ushort HeaderParagraphs;
        public ushort MinExtraParagraphs;
        public ushort MaxExtraParagraphs;
        public ushort InitialSs;
        public ushort InitialSp;
        public ushort Checksum;
        public ushort InitialIp;
        public ushort InitialCs;
        public ushort RelocationTableAddress;
        public ushort OverlayNumber;
        public ushort Reserved0;
        public ushort Reserved1;
        public ushort Reserved2;
        public ushort Reserved3;
        public ushort OemId;
        public ushort OemInfo;
        public ushort Reserved4;
        public ushort Reserved5;
        public ushort Reserved6;
        public ushort Reserved7;
        public ushort Reserved8;
        public ushort Reserved9;
        public ushort Reserved10;
        public ushort Reserved11;
        public ushort Reserved12;
        public ushort Reserved13;
        public uint NewHeaderOffset;
    }

    /// <summary>
    /// Id is the 4-byte signature found at Table.NewHeaderOffset, and Range is the 20-byte file
    /// header that follows it, 24 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SectionEntry
    {
        public uint Id;

        public FileHeader Range;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FileHeader
    {
        public ushort Machine;
        public ushort NumberOfSections;
        public uint TimeDateStamp, PointerToSymbolTable, NumberOfSymbols;
        /// <summary>
        /// The first section header starts this many bytes after the end of the file header.
        /// </summary>
        public ushort SizeOfOptionalHeader;
        public ushort Characteristics;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Pair
    {
        /// <summary>
        /// Address is an RVA, so the section table must be used to turn it into a file offset.
        /// </summary>
        public uint Address, Size;

    }

}

/// <summary>
/// The fixed Guid keeps the COM identity stable, and AutoDispatch exposes only the public members
/// to COM clients through late-bound IDispatch; internal fields stay hidden.
/// </summary>
[ComVisible(true)]
[Guid("ebc25cf6-9120-4283-b972-0e5520d0000D")]
[ClassInterface(ClassInterfaceType.AutoDispatch)]
public sealed class ArchiveEntry
{
    public byte[] Data;

    public int Offset, Length;

    public long Timestamp;

    public byte[] Extra;

    public int Flags;

    public int Method;

    public long Size;

    public string FileName;

    internal ImageDecoder Header;
    internal EntryInfo Info;

    internal uint Crc;

    /// <summary>
    /// Starts at 0, which is both Status.Unknown and Status.Default.
    /// </summary>
    public Status Kind;

    public int Version;

    public Mode Mode;
}

/// <summary>
/// These static strings are shared by the whole process and stay null until something assigns them.
/// </summary>
internal class Labels
{
    public static string Title;

    public static string Prefix;

    public static string Suffix;
}
