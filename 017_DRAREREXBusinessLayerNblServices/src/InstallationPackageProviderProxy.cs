/*
 * Talks to the server's installation package provider over gRPC. It asks whether a package exists
 * for the current OS and process bitness, then streams the chosen package into a fresh temporary
 * zip file while reporting percentage progress. The download first clears a fixed folder under the
 * temp path, writes each received chunk in order and returns the file path. Any failure is
 * rethrown as PackageDownloadException with the original as the inner exception.
 */
namespace DRAREREX.BusinessLayer.NblServices
{
  using global::System;
  using global::System.IO;
  using global::System.Threading;
  using global::System.Threading.Tasks;
  using Norvivio.Bl.Package;
  using DRAREREX.BusinessLayer.Contracts;
  using DRAREREX.BusinessLayer.Contracts.Connection;
  using DRAREREX.BusinessLayer.Contracts.Services;
  using DRAREREX.Framework.BaseUtils.Logging;
  using DRAREREX.Framework.Utility.Portability;

  public class InstallationPackageProviderProxy : IInstallationPackageProviderProxy
  {
    private const int DOWNLOAD_PACKAGE_INSTALL_CHUNK_SIZE_KB = 1024;
    private const string TEMP_PACKAGE_INSTALL_FOLDER_NAME = "235458A1-5F29-4B9B-9465-482546B59A08";
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<InstallationPackageProviderProxy>();
    private readonly IRootContainer _root;

    public InstallationPackageProviderProxy(IRootContainer root)
    {
      _root = root;
    }

    public async Task<CheckPackageAvailabilityResponse> CheckPackageAvailabilityAsync(CancellationToken token = default)
    {
      return await _root.Grpc.ExecuteAsync<InstallationPackageProvider.InstallationPackageProviderClient, CheckPackageAvailabilityResponse>(
        client => client.CheckPackageAvailabilityAsync(new CheckPackageAvailabilityRequest
        {
          System = PortabilityUtils.CurrentOs == OsEnum.Unix ? CheckPackageAvailabilityRequest.Types.OperationSystem.Linux : CheckPackageAvailabilityRequest.Types.OperationSystem.Windows,
          Machine = Environment.Is64BitProcess ? "x64 6" : "x32"
        }, null, _root.DeadlineService.Deadline(client, Contracts.DeadlineService.EServiceOpertions.Configuration))).ConfigureAwait(false);
    }

    public async Task<string> DownloadInstallerPackageAsync(CheckPackageAvailabilityResponse package, Action<int> progressAction, CancellationToken token = default)
    {
      var destinationFile = getDestinationFile();

      try
      {
        Log.Info($"Download installer package to {package.ProductName} {package.PackageVersion}");
        Log.Info($"Save installer package to the temporary file {destinationFile}");

        var downloadRequest = new DownloadInstallerPackageRequest
        {
          PackageId = package.PackageId,
          ChunkSizeKb = DOWNLOAD_PACKAGE_INSTALL_CHUNK_SIZE_KB
        };

        // FileMode.Create truncates any existing file, and the writer is closed before the path is
        // returned.
        using (var writer = new BinaryWriter(File.Open(destinationFile, FileMode.Create)))
        {
          var position = 0UL;
          GrpcChannelIdentity channelId;
          using (var call = _root.Grpc.GetStreamingCall<InstallationPackageProvider.InstallationPackageProviderClient, DownloadInstallerPackageResponse>(
                   grpc => grpc.Client.DownloadInstallerPackage(downloadRequest, deadline: grpc.Deadline), _root.DeadlineService, token, out channelId))
          {
            Log.Info($"DownloadInstallerPackage, channel={channelId}");

            while (await _root.Grpc.MoveNext(channelId, call).ConfigureAwait(false))
            {
              var data = call.ResponseStream.Current.Data.ToByteArray();
              writer.Write(data);
              position += (ulong)data.Length;

              // Progress is a percentage of PackageSizeBytes rounded to two decimals and then
              // truncated to int; 3145728 bytes of 10485760 gives 30.
              progressAction.Invoke((int)Math.Round(position * 100d / package.PackageSizeBytes, 2));
            }
          }
        }

        Log.Info("Installer package successfully downloaded.");

        return destinationFile;
      }
      catch (Exception ex)
      {
        // Every failure, including cancellation through token, reaches callers as
        // PackageDownloadException.
        throw new PackageDownloadException("Error during download installation package.", ex);
      }
    }

    private string getDestinationFile()
    {
      var dir = Path.Combine(Path.GetTempPath(), TEMP_PACKAGE_INSTALL_FOLDER_NAME);
      // Leftovers from earlier downloads are removed along with the whole folder; a failed delete
      // is ignored, and CreateDirectory then reuses the existing folder.
      if (Directory.Exists(dir))
      {
        try
        {
          Directory.Delete(dir, true);
        }
        catch
        {
          // ignored
        }
      }

      Directory.CreateDirectory(dir);
      // Path.GetTempFileName only supplies a unique base name; the file itself goes into the fixed
      // folder with a .zip extension.
      var filePath = Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".zip";
      return Path.Combine(dir, filePath);
    }
  }

  public class PackageDownloadException : Exception
  {
    public PackageDownloadException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
