/*
 * An internal, disposable contract for an asynchronous FTP client: connect, list or inspect remote
 * files, upload or download through a stream, delete, and disconnect. Every operation takes a
 * cancellation token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Ftp;

namespace Renraro.Lib.Ftp
{
    internal interface IFtpClient : IDisposable
    {
        Task ConnectAsync(CancellationToken cancellationToken);
        Task DisconnectAsync(CancellationToken cancellationToken);
        Task<IEnumerable<FtpFileInfo>> GetFileListAsync(string remotePath, CancellationToken cancellationToken);
        Task<FtpFileInfo> GetFileInfoAsync(string remotePath, CancellationToken cancellationToken);
        Task UploadStreamAsync(string remoteFileName, Stream stream, CancellationToken cancellationToken);
        Task DownloadStreamAsync(string remoteFileName, Stream stream, CancellationToken cancellationToken);
        Task DeleteFileAsync(string remoteFileName, CancellationToken cancellationToken);
    }
}
