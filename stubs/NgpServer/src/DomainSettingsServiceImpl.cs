// Stand-in for the server's domain settings: the personal-data (GDPR), data storage (journal), export and bookmark
// settings, kept in memory, each under an etag that a change must name when it names one.
using System;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Norvivio.Bl.Settings;

namespace NgpServer
{
    internal class DomainSettingsServiceImpl : DomainSettingsService.DomainSettingsServiceBase
    {
        private class Kept<T> where T : IMessage<T>, new()
        {
            public T Value = new T();
            public string Etag = Guid.NewGuid().ToString("N");

            /// <summary>Takes the fields of the mask (all when there is none).</summary>
            public string Update(T settings, FieldMask mask, string etag = "")
            {
                lock (this)
                {
                    if (etag != "" && etag != Etag)
                        throw new RpcException(new Status(StatusCode.Aborted, "The settings were changed meanwhile."));
                    if (mask == null || mask.Paths.Count == 0)
                        Value = settings ?? new T();
                    else
                        mask.Merge(settings, Value);
                    return Etag = Guid.NewGuid().ToString("N");
                }
            }
        }

        private readonly Kept<GDPRSettings> _gdpr = new Kept<GDPRSettings>();
        private readonly Kept<DataStorageSettings> _dataStorage = new Kept<DataStorageSettings>();
        // A server holds its export settings whole: the options and the files, each empty until one is set.
        private readonly Kept<ExportSettings> _export = new Kept<ExportSettings> { Value = new ExportSettings { Options = new ExportOptions(),
            PdfBackground = new FileData(), WatermarkImage = new FileData(), FontFile = new FileData(), PdfFontFile = new FileData() } };
        private readonly Kept<BookmarkSettings> _bookmarks = new Kept<BookmarkSettings>();

        public override Task<GetGDPRSettingsResponse> GetGDPRSettings(GetGDPRSettingsRequest request, ServerCallContext context)
        {
            lock (_gdpr)
                return Task.FromResult(new GetGDPRSettingsResponse { Settings = _gdpr.Value.Clone(), Etag = _gdpr.Etag });
        }

        public override Task<UpdateGDPRSettingsResponse> UpdateGDPRSettings(UpdateGDPRSettingsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new UpdateGDPRSettingsResponse { Etag = _gdpr.Update(request.Settings, request.Mask, request.Etag) });
        }

        public override Task<DataStorageSettings> GetDataStorageSettings(GetDataStorageSettingsRequest request, ServerCallContext context)
        {
            lock (_dataStorage)
            {
                var settings = _dataStorage.Value.Clone();
                settings.Etag = _dataStorage.Etag;
                return Task.FromResult(settings);
            }
        }

        public override Task<DataStorageSettings> UpdateDataStorageSettings(UpdateDataStorageSettingsRequest request, ServerCallContext context)
        {
            _dataStorage.Update(request.DataStorageSettings, request.UpdateMask, request.DataStorageSettings?.Etag ?? "");
            return GetDataStorageSettings(new GetDataStorageSettingsRequest(), context);
        }

        public override Task<GetExportSettingsResponse> GetExportSettings(GetExportSettingsRequest request, ServerCallContext context)
        {
            lock (_export)
                return Task.FromResult(new GetExportSettingsResponse { Settings = _export.Value.Clone(), Etag = _export.Etag });
        }

        public override Task<UpdateExportSettingsResponse> UpdateExportSettings(UpdateExportSettingsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new UpdateExportSettingsResponse { Etag = _export.Update(request.Settings, request.Mask, request.Etag) });
        }

        public override Task<GetBookmarkSettingsResponse> GetBookmarkSettings(GetBookmarkSettingsRequest request, ServerCallContext context)
        {
            lock (_bookmarks)
                return Task.FromResult(new GetBookmarkSettingsResponse { Settings = _bookmarks.Value.Clone(), Etag = _bookmarks.Etag });
        }

        public override Task<UpdateBookmarkSettingsResponse> UpdateBookmarkSettings(UpdateBookmarkSettingsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new UpdateBookmarkSettingsResponse { Etag = _bookmarks.Update(request.Settings, request.Mask, request.Etag) });
        }
    }
}
