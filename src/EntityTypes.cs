// Field types of Entity.cs. Nothing in the library reads their members, so each is declared
// plainly, with the accessibility its field needs.

internal class FilterBase
{
}

internal class ChecksumTable
{
}

internal class Store
{
}

internal class Cache
{
}

internal class ArchiveWriter
{
}

public class LicenseStatus
{
}

internal class ImageDecoder
{
}

internal class EntryInfo
{
}
