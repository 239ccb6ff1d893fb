/*
 * Wraps one camera identity with the viewport ids, video data, adapter and checked and favorite
 * flags that a camera selector keeps for it. Equality and hashing both use only the camera name,
 * so two instances with the same name count as one key in sets and dictionaries, even when their
 * other fields differ.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;

namespace DRAREREX.System.Video.Controls.CameraSelector
{
	public class CameraInfo : ICameraInfo
	{
		public IComponentIdentity CameraIdentity { get; private set; }
		public string CameraName
		{
			get
			{
				return CameraIdentity.Name;
			}
		}
		public int ViewportId { get; set; }
		public int NgpViewportId { get; set; }
		public virtual string Caption
		{
			get
			{
				// The global UI option is read on every access, so the caption follows a change of
				// that setting without the object being rebuilt.
				if( ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.ShowCameraId )
				{
					return this.CameraIdentity.DisplayIdWithName;
				}
				return this.CameraIdentity.DisplayName;
			}
		}
		public IVideoData Data { get; set; }
		public ICameraAdapter Camera { get; set; }
		public bool Checked { get; set; }
		public bool? Favorite { get; set; }

		public CameraInfo( IComponentIdentity camera )
		{
			CameraIdentity = Guard.ArgumentNotNull( camera, "camera" );
			// Both viewport ids start at -1, not 0, so a new instance is told apart from any
			// non-negative id.
			ViewportId = -1;
			NgpViewportId = -1;
		}

		public override string ToString()
		{
			return string.Format( "[CameraInfo]: CameraName - {0}, ViewportId - {1}, Caption - {2}", this.CameraName, this.ViewportId, this.Caption );
		}

		public override bool Equals( object obj )
		{
			if( !( obj is CameraInfo ) )
			{
				return false;
			}

			if( ( ( CameraInfo )obj ).CameraName != this.CameraName )
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.Hash( HashCodeUtility.SEED, this.CameraName );
		}
	}
}
