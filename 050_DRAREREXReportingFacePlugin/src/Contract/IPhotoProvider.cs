/*
 * Declares reading a face photo by its identifier and storing one.
 */
namespace DRAREREX.Reporting.FacePlugin.Contract 
{ 
    using System; 

    public interface IPhotoProvider
    {
        FacePhoto GetPhoto(Guid photoUid);

        void AddPhoto(FacePhoto photo);
    } 
} 
