using System;
using System.IO;
using Xunit;

// Tests share static state of the product (configuration, token bag, database files).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlbeBex.Tests
{
    /// <summary>A folder of its own for one test, deleted afterwards.</summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "albebex-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
