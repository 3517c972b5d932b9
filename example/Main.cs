/*
 * Builds one ArchiveEntry and one RecordInfo, prints their fields, and prints whether Status.Done
 * equals Status.Succeeded and whether Registry.Default is set.
 */
using System;

ArchiveEntry entry = new ArchiveEntry();
entry.FileName = "notes.txt";
entry.Data = new byte[] { 1, 2, 3 };
entry.Size = entry.Data.Length;
entry.Mode = Mode.ReadWrite;
entry.Kind = Status.Done;

RecordInfo info = new RecordInfo();
info.Title = "Notes";
info.Author = "example";
info.CreatedAt = DateTime.UtcNow;
info.Count = 1;

// (int)entry.Mode prints the number behind ReadWrite.
Console.WriteLine($"{entry.FileName}: {entry.Size} bytes, mode {entry.Mode} = {(int)entry.Mode}");
Console.WriteLine($"{info.Title} by {info.Author}, {info.Count} record");
Console.WriteLine($"Done == Succeeded: {entry.Kind == Status.Succeeded}");
Console.WriteLine($"Registry.Default is set: {Registry.Default != null}");
