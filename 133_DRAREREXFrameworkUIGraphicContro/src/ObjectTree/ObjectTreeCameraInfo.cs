using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
    /// <summary>
    /// Contains information about camera and data for representation of <see cref="IVideoFrame"/>.
    /// </summary>
    public class ObjectTreeCameraInfo : ICameraInfo
    {
        #region ICameraInfo members

        public IComponentIdentity CameraIdentity { get; private set; }

        public int ViewportId { get; set; }

        public int NgpViewportId { get; set; }

        /// <summary>
        /// Text which will be displayed on the item image as a line.
        /// </summary>
        public string Caption { get; private set; }

        public IVideoData Data { get; set; }

        public ICameraAdapter Camera { get; set; }

        #endregion

        private string cameraName
        {
            get { return CameraIdentity.Name; }
        }

        public ObjectTreeCameraInfo(ICameraAdapter camera)
        {
            Camera = Guard.ArgumentNotNull(camera, "camera");
            CameraIdentity = camera.Identity;
            // -1 marks that no viewport has been assigned yet.
            ViewportId = -1;
            NgpViewportId = -1;
        }

        public override string ToString()
        {
            return string.Format("[ObjectTreeCameraInfo]: CameraName - {0}, ViewportId - {1}, Caption - {2}",
                                 cameraName, ViewportId, Caption);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Equality goes by camera name only, so two infos for the same camera with different
            // viewports compare equal.
            var other = obj as ObjectTreeCameraInfo;
            if (other == null) return false;
            return other.cameraName == cameraName;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the same name Equals compares, keeping equal objects on equal hash codes in
            // dictionaries and sets.
            return HashCodeUtility.Hash(23, cameraName);
        }
    }
}
