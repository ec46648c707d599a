using System.IO;
using Renraro.Lib.Exceptions;

namespace Renraro.Lib;

/// <summary>
/// Represents a temporary file created from in-memory content.
/// Automatically deletes the file when disposed.
/// </summary>
public class TempFile : System.IDisposable
{
    /// <summary>
    /// Ensures the file is deleted at most once, however many times Dispose is called.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Gets the absolute path of the temporary file.
    /// </summary>
    public string FilePath { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TempFile"/> class.
    /// The content is written to a temp file immediately.
    /// </summary>
    /// <param name="content">The byte content to write into the temp file.</param>
    public TempFile(byte[] content)
    {
        ArgumentValidation.ThrowIfNull(content, nameof(content));

        // Creates an empty file with a unique name. If the write below throws, that file stays on
        // disk, because no instance is returned to dispose.
        FilePath = Path.GetTempFileName();
        File.WriteAllBytes(FilePath, content);
    }

    /// <summary>
    /// Deletes the temporary file if it still exists.
    /// </summary>
    public void Dispose()
    {
        // Repeated Dispose calls return here without touching the disk.
        if (_disposed)
            return;

        try
        {
            // The file may already be gone if something else removed it, so its existence is
            // checked first.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
        catch
        {
            // Intentionally swallow cleanup failures.
            // Prevents temp file cleanup issues from breaking application flow.
        }

        _disposed = true;
        System.GC.SuppressFinalize(this);
    }
}
