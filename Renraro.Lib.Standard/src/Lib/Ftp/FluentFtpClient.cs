/*
 * Wraps FluentFTP's AsyncFtpClient behind IFtpClient, adding a Polly retry policy and a fallback
 * from GnuTLS to the .NET SslStream. Every public operation except DisconnectAsync runs inside the
 * same retry policy. Each attempt reconnects first when the client is not connected, then performs
 * one FluentFTP call. A GnuTLS failure during connect or on retry switches this instance's config
 * to SslStream. It also records host and port in a process-wide cache, so clients built within the
 * expiry window start on SslStream directly.
 */
using FluentFTP;
using FluentFTP.Exceptions;
using FluentFTP.GnuTLS;
using FluentFTP.Streams;
using Microsoft.Extensions.Logging;
using Renraro.Ftp;
using Renraro.Lib.Exceptions;
using Renraro.Lib.Utils;
using Renraro.Utils;
using Polly;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Lib.Ftp
{
	/// <summary>
	/// Owns one AsyncFtpClient, whose connection state and config are mutated by the retry callback
	/// and the fallback path.
	/// </summary>
	internal class FluentFtpClient : IFtpClient
	{
		private readonly AsyncFtpClient _ftpClient;
		private readonly Polly.Retry.AsyncRetryPolicy _retryPolicy;
		private readonly ILogger _logger;

		/// <summary>
		/// How long a recorded GnuTLS failure keeps new clients for the same host and port on
		/// SslStream.
		/// </summary>
		internal static readonly TimeSpan GnuTlsFailureExpiry = TimeSpan.FromHours(24);
		/// <summary>
		/// Static and case-insensitive, so it is shared by every instance in the process; keys are
		/// built by GetHostKey as host:port.
		/// </summary>
		private static readonly ConcurrentDictionary<string, DateTime> _gnuTlsFailedHosts = new ConcurrentDictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Default backoff is 2^attempt seconds, so the three retries wait 2, 4 and 8 seconds.
		/// </summary>
		public FluentFtpClient(FtpConnectionString ftpConnection, ILogger logger)
			: this(ftpConnection, logger, attempt => TimeSpan.FromSeconds(Math.Pow(2, attempt)))
		{
		}

		internal FluentFtpClient(FtpConnectionString ftpConnection, ILogger logger, Func<int, TimeSpan> retryDelayProvider)
		{
			ArgumentValidation.ThrowIfNull(ftpConnection, nameof(ftpConnection));
			ArgumentValidation.ThrowIfNull(retryDelayProvider, nameof(retryDelayProvider));
			ArgumentValidation.ThrowIfNull(logger, nameof(logger));

			_logger = logger;
			_ftpClient = new AsyncFtpClient(GetHostName(ftpConnection.Host), ftpConnection.Port, (FtpConfig)null, (IFtpLogger)null)
			{
				Logger = new FtpLogger(logger)
			};
			// Must run before the GnuTLS check below, because ConfigureClient is what selects
			// GnuTlsStream, and UsesGnuTls reads that choice.
			ConfigureClient(_ftpClient.Config, ftpConnection);

			// The cache lookup uses the normalized host held by the client, the same value
			// SwitchToDotNetSslStreamAsync registers.
			if (UsesGnuTls(_ftpClient.Config) && HasRecentGnuTlsFailure(_ftpClient.Host, _ftpClient.Port, DateTime.UtcNow))
			{
				_logger.LogDebug("GnuTLS failed earlier for host {Host} - using the .NET SslStream.", _ftpClient.Host);
				UseDotNetSslStream(_ftpClient.Config);
			}

			// Credentials are set only when a username is present; otherwise FluentFTP's defaults
			// apply.
			if (!String.IsNullOrEmpty(ftpConnection.Username))
			{
				_ftpClient.Credentials = new NetworkCredential(ftpConnection.Username, ftpConnection.Password);
			}

			// Authentication failures are excluded from retries, since repeating them with the
			// same credentials cannot succeed. Other FTP, IO, timeout and GnuTLS errors get up to
			// three retries after the first attempt.
			_retryPolicy = Policy
				.Handle<FtpException>(ex => ex is not FtpAuthenticationException)
				.Or<IOException>()
				.Or<TimeoutException>()
				.Or<GnuTlsException>()
				.WaitAndRetryAsync(3, retryDelayProvider, async (exception, delay, attempt, context) =>
				{
					_logger.LogWarning(exception, "FTP operation failed with message '{exception.Message}' - retry {Attempt} in {Delay} s.", exception.Message, attempt, delay.TotalSeconds);
					// Before the next attempt, a GnuTLS failure flips the config to SslStream;
					// once flipped, UsesGnuTls is false, so later failures only drop the
					// connection so the attempt reconnects.
					if (IsGnuTlsFailure(exception) && UsesGnuTls(_ftpClient.Config))
					{
						await SwitchToDotNetSslStreamAsync(exception);
					}
					else
					{
						await ResetConnectionAsync();
					}
				});
		}

		internal FtpConfig Config => _ftpClient.Config;

		public void Dispose()
		{
			_ftpClient.Dispose();
			GC.SuppressFinalize(this);
		}

		public Task ConnectAsync(CancellationToken cancellationToken)
		{
			return _retryPolicy.ExecuteAsync(() => ConnectOnceAsync(cancellationToken));
		}

		/// <summary>
		/// On a GnuTLS failure, the connect is retried once immediately on SslStream. A second
		/// failure propagates to the retry policy.
		/// </summary>
		private async Task ConnectOnceAsync(CancellationToken cancellationToken)
		{
			try
			{
				await _ftpClient.Connect(cancellationToken);
			}
			catch (Exception ex) when (IsGnuTlsFailure(ex) && UsesGnuTls(_ftpClient.Config))
			{
				await SwitchToDotNetSslStreamAsync(ex);
				await _ftpClient.Connect(cancellationToken);
			}
		}

		/// <summary>
		/// Not wrapped in the retry policy, so errors reach the caller directly.
		/// </summary>
		public Task DisconnectAsync(CancellationToken cancellationToken)
		{
			return _ftpClient.Disconnect(cancellationToken);
		}

		public Task<FtpFileInfo> GetFileInfoAsync(string remotePath, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(remotePath, nameof(remotePath));

			return _retryPolicy.ExecuteAsync(async () =>
			{
				if (!_ftpClient.IsConnected)
				{
					await ConnectOnceAsync(cancellationToken);
				}

				// Yields null when the server returns no object info, and the caller receives that
				// null.
				var ftpFile = await _ftpClient.GetObjectInfo(remotePath, false, cancellationToken);
				if (ftpFile == null)
				{
					return null;
				}

				return ToFtpFileInfo(ftpFile);
			});
		}

		public Task<IEnumerable<FtpFileInfo>> GetFileListAsync(string remotePath, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(remotePath, nameof(remotePath));

			return _retryPolicy.ExecuteAsync(async () =>
			{
				if (!_ftpClient.IsConnected)
				{
					await ConnectOnceAsync(cancellationToken);
				}

				var ftpFiles = await _ftpClient.GetListing(remotePath, cancellationToken);
				// A null or empty listing becomes an empty sequence. Otherwise, only entries of
				// type File are kept, so directories and links are dropped.
				if (ftpFiles == null || ftpFiles.Length == 0)
				{
					return Enumerable.Empty<FtpFileInfo>();
				}

				var fileInfos = new List<FtpFileInfo>();
				foreach (var ftpFile in ftpFiles.Where(x => x.Type == FtpObjectType.File))
				{
					fileInfos.Add(ToFtpFileInfo(ftpFile));
				}

				return fileInfos;
			});
		}

		public Task UploadStreamAsync(string remoteFileName, Stream stream, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(remoteFileName, nameof(remoteFileName));
			ArgumentValidation.ThrowIfNull(stream, nameof(stream));

			return _retryPolicy.ExecuteAsync(async () =>
			{
				if (!_ftpClient.IsConnected)
				{
					await ConnectOnceAsync(cancellationToken);
				}

				// Repositioned before each attempt so a retry does not continue from where a
				// failed attempt stopped, and again afterwards for the caller.
				stream.ResetPosition();
				// Overwrites an existing remote file rather than failing or appending.
				await _ftpClient.UploadStream(stream, remoteFileName, FtpRemoteExists.Overwrite, false, default, cancellationToken);
				stream.ResetPosition();
			});
		}

		public Task DownloadStreamAsync(string remoteFileName, Stream stream, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(remoteFileName, nameof(remoteFileName));
			ArgumentValidation.ThrowIfNull(stream, nameof(stream));

			return _retryPolicy.ExecuteAsync(async () =>
			{
				if (!_ftpClient.IsConnected)
				{
					await ConnectOnceAsync(cancellationToken);
				}

				stream.ResetPosition();
				await _ftpClient.DownloadStream(stream, remoteFileName, token: cancellationToken);
				stream.ResetPosition();
			});
		}

		public Task DeleteFileAsync(string remoteFileName, CancellationToken cancellationToken)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(remoteFileName, nameof(remoteFileName));

			return _retryPolicy.ExecuteAsync(async () =>
			{
				if (!_ftpClient.IsConnected)
				{
					await ConnectOnceAsync(cancellationToken);
				}

				await _ftpClient.DeleteFile(remoteFileName, cancellationToken);
			});
		}

		/// <summary>
		/// Order matters: the failure is registered and the connection dropped before the config
		/// changes, so the next Connect uses SslStream.
		/// </summary>
		private async Task SwitchToDotNetSslStreamAsync(Exception gnuTlsException)
		{
			_logger.LogWarning(gnuTlsException, "GnuTLS failed with message '{exception.Message}' - falling back to the .NET SslStream for host {Host}.", gnuTlsException.Message, _ftpClient.Host);
			RegisterGnuTlsFailure(_ftpClient.Host, _ftpClient.Port, DateTime.UtcNow);

			await ResetConnectionAsync();
			UseDotNetSslStream(_ftpClient.Config);
		}

		/// <summary>
		/// Disconnect errors are only logged, so a broken connection cannot stop the retry from
		/// reconnecting.
		/// </summary>
		private async Task ResetConnectionAsync()
		{
			try
			{
				await _ftpClient.Disconnect(CancellationToken.None);
			}
			catch (Exception ex)
			{
				_logger.LogDebug(ex, "Ignored error while disconnecting before reconnecting to host {Host}.", _ftpClient.Host);
			}
		}

		/// <summary>
		/// A string that parses as an absolute URI with a host yields only that host. A blank value
		/// is returned unchanged, and anything else is returned trimmed.
		/// </summary>
		internal static string GetHostName(string host)
		{
			if (String.IsNullOrWhiteSpace(host))
			{
				return host;
			}

			host = host.Trim();
			if (Uri.TryCreate(host, UriKind.Absolute, out Uri uri) && !String.IsNullOrEmpty(uri.Host))
			{
				return uri.Host;
			}

			return host;
		}

		internal static void RegisterGnuTlsFailure(string host, int port, DateTime utcNow)
		{
			_gnuTlsFailedHosts[GetHostKey(host, port)] = utcNow;
		}

		/// <summary>
		/// Expired entries are removed on read. A failure recorded 9 hours earlier returns true;
		/// one recorded 25 hours earlier is removed and returns false.
		/// </summary>
		internal static bool HasRecentGnuTlsFailure(string host, int port, DateTime utcNow)
		{
			var key = GetHostKey(host, port);
			if (!_gnuTlsFailedHosts.TryGetValue(key, out var lastFailedUtc))
			{
				return false;
			}

			if (utcNow - lastFailedUtc < GnuTlsFailureExpiry)
			{
				return true;
			}

			_gnuTlsFailedHosts.TryRemove(key, out _);
			return false;
		}

		private static string GetHostKey(string host, int port)
		{
			return String.Format("{0}:{1}", host, port);
		}

		internal static bool UsesGnuTls(FtpConfig config)
		{
			return config.CustomStream == typeof(GnuTlsStream);
		}

		internal static void UseDotNetSslStream(FtpConfig config)
		{
			config.CustomStream = null;
			config.CustomStreamConfig = null;
			config.SslProtocols = SslProtocols.None;
		}

		/// <summary>
		/// Walks the InnerException chain and recurses into every inner exception of an
		/// AggregateException, so wrapped GnuTLS errors are found.
		/// </summary>
		internal static bool IsGnuTlsFailure(Exception exception)
		{
			for (var ex = exception; ex != null; ex = ex.InnerException)
			{
				if (ex is GnuTlsException)
				{
					return true;
				}

				if (ex is AggregateException aggregateException &&
					aggregateException.InnerExceptions.Any(IsGnuTlsFailure))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Any encryption mode not listed falls through to Auto, with data-channel encryption on.
		/// GnuTlsStream is always selected here; the constructor may revert it.
		/// </summary>
		internal static void ConfigureClient(FtpConfig config, FtpConnectionString ftpConnection)
		{
			switch (ftpConnection.FtpEncryptionMode)
			{
				case Utils.FtpEncryptionMode.None:
					config.EncryptionMode = FluentFTP.FtpEncryptionMode.None;
					break;
				case Utils.FtpEncryptionMode.ExplicitTLS:
					config.EncryptionMode = FluentFTP.FtpEncryptionMode.Explicit;
					config.DataConnectionEncryption = true;
					break;
				case Utils.FtpEncryptionMode.ImplicitTLS:
					config.EncryptionMode = FluentFTP.FtpEncryptionMode.Implicit;
					config.DataConnectionEncryption = true;
					break;
				default:
					config.EncryptionMode = FluentFTP.FtpEncryptionMode.Auto;
					config.DataConnectionEncryption = true;
					break;
			}

			config.CustomStream = typeof(GnuTlsStream);
			config.SslProtocols = SslProtocols.Default | SslProtocols.Tls11 | SslProtocols.Tls12;
			// Only Active maps to AutoActive; every other transfer mode uses PASV.
			config.DataConnectionType = ftpConnection.FtpTransferMode == Utils.FtpTransferMode.Active ? FtpDataConnectionType.AutoActive : FtpDataConnectionType.PASV;
			if (ftpConnection.DisableServerValidation)
			{
				config.ValidateAnyCertificate = true;
			}
			// Library-level retry attempts are set to 1, while the constructor's Polly policy adds
			// up to three more tries.
			config.RetryAttempts = 1;
			config.SocketKeepAlive = true;
			config.NoopInterval = 10000;
			config.TransferChunkSize = 0x20000;
			config.ConnectTimeout = 30000;
			config.ReadTimeout = 30000;
		}

		/// <summary>
		/// LastAccessed is filled from Created.
		/// </summary>
		private static FtpFileInfo ToFtpFileInfo(FtpListItem ftpFile) => new FtpFileInfo
		{
			Name = ftpFile.Name,
			FullName = ftpFile.FullName,
			Size = ftpFile.Size,
			Created = ftpFile.Created,
			Modified = ftpFile.Modified,
			LastAccessed = ftpFile.Created
		};
	}
}
