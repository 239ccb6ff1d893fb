namespace DRAREREX.Reporting.FacePlugin.Contract 
{ 
    using System; 
    using Drarerex.FaceService.Contract; 
    using Drarerex.FaceService.Contract.Options; 
    using DRAREREX.Reporting.FacePlugin.Models.Api; 
    using RequestPage = DRAREREX.Reporting.FacePlugin.Models.Api.RequestPage;

    /// <summary>
    /// Client for a single face server. It combines reading, running and editing requests with
    /// connection events.
    /// </summary>
    public interface IFaceServiceProxy :
        IFaceProvider, IRequestExecutor, IRequestEditor, IDisposable
    { 
        /// <summary> 
        /// Происходит при потере соединения 
        /// </summary> 
        event EventHandler Disconnected; 
 
        /// <summary> 
        /// Происходит при установке соединения 
        /// </summary> 
        event EventHandler Connected; 
 
        /// <summary> 
        /// Происходит при остановке сервиса 
        /// </summary> 
        event EventHandler Disposing; 
 
        /// <summary> 
        /// Имя сервиса 
        /// </summary> 
        String Name { get; set; } 
 
        /// <summary> 
        /// Строка конфигурации сервиса 
        /// </summary> 
        String FaceServiceEndpointConfig { get; set; } 
 
        /// <summary> 
        /// Запрос истории запросов 
        /// </summary> 
        RequestPage GetRequests(Int32 pageIndex, Int32 pageSize, RequestSortOptions sort, RequestFilterOptions filter);
 
        /// <summary>
        /// Photos are fetched in batches by uid.
        /// </summary>
        FacePhoto[] GetPhotos(Guid[] Uids); 
        SourceDescriptor[] GetSourceDescriptors(); 

        /// <summary>
        /// Reports the connection state that the Connected and Disconnected events signal.
        /// </summary>
        Boolean IsAlive { get; } 
    } 
} 
