/*
 * Adds to the photo provider a way to store many photos at once and a call that takes faces and
 * may cache their photos.
 */
namespace DRAREREX.Reporting.FacePlugin.Dispatching 
{
    using DRAREREX.Reporting.FacePlugin.Models.Api; 
    using DRAREREX.Reporting.FacePlugin.Contract; 

    /// <summary> 
    /// Маршрутизирует получение информации о лицах
    /// </summary> 
    public interface IPhotoDispatcher : IPhotoProvider
    {
        void TryCachePhotos(Face[] faces);
        void AddPhotos(FacePhoto[] photos);
    }
} 
