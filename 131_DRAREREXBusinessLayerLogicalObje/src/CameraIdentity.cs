/*
 * Builds a display identity for one camera: its name, display id and display name, plus vendor,
 * model and IP read lazily from the camera's IP device. The constructor fills default values, then
 * copies the camera's current display id and name through the naming service and subscribes to the
 * camera's DisplayNameChanged. Later renames go through the same path, but deferred, and each one
 * raises this object's own DisplayNameChanged. Equality and hashing use only DisplayId and
 * DisplayName. Dispose must be called to detach the handler from the camera.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
    using global::System;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    using garvito.ngp.BusinessLayer;

    public class CameraIdentity : IEquatable<CameraIdentity>, IDisposable
    {
        private readonly ICamera _camera;

        private readonly IObjectNamingService _namingService;

        /// <summary>
        /// Null means the profile has not been read yet. The same holds for _vendor and _ip, and
        /// setProfile fills all three together.
        /// </summary>
        private string _model;

        private string _vendor;

        private string _ip;

        public CameraIdentity(ICamera camera, bool initProfile = false)
        {
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>();
            _camera = camera;
            Name = _camera.Name;
            // These defaults stay in place when the first setDisplayIdAndName call returns early,
            // for example for a display name starting with "hosts/". IsInitialized then remains
            // false.
            DisplayName = StringResources.VideoFrame_NoContentUpdated;
            DisplayId = new DisplayId("0");
            DisplayIdWithName = DisplayName;
            // This runs before the subscription below, so the DisplayNameChanged raised by
            // fillDisplayName here reaches no outside handler.
            this.setDisplayIdAndName();
            _camera.DisplayNameChanged += this.camera_DisplayNameChanged;

            if (initProfile)
            {
                this.setProfile();
            }
        }

        public bool IsInitialized { get; private set; }

        public string Name { get; private set; }

        public DisplayId DisplayId { get; private set; }

        public string DisplayName { get; private set; }

        public string DisplayIdWithName { get; private set; }

        public string Model
        {
            get
            {
                // A failed or null read leaves the field null, so every later access reads the IP
                // device again.
                if (_model == null)
                {
                    setProfile();
                }

                return _model;
            }

            private set
            {
                _model = value;
            }
        }

        public string Vendor
        {
            get
            {
                if (_vendor == null)
                {
                    setProfile();
                }

                return _vendor;
            }

            private set
            {
                _vendor = value;
            }
        }

        public string Ip
        {
            get
            {
                if (_ip == null)
                {
                    setProfile();
                }

                return _ip;
            }

            private set
            {
                _ip = value;
            }
        }

        public event EventHandler DisplayNameChanged;

        /// <summary>
        /// This refreshes only a profile whose three values are all already loaded. An unloaded
        /// profile is left to the lazy getters.
        /// </summary>
        public void UpdateProfile()
        {
            if (!isProfileInitialized())
            {
                return;
            }

            setProfile();
        }

        public bool Equals(CameraIdentity other)
        {
            // Name and the underlying camera are ignored, so two identities that show the same id
            // and name compare equal.
            return other != null && this.DisplayId == other.DisplayId && this.DisplayName == other.DisplayName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            CameraIdentity identity;
            return obj.TryCast(out identity) && this.Equals(identity);
        }

        public override int GetHashCode()
        {
            // Both values are reassigned on every rename, so the hash of an instance follows later
            // display name changes.
            return HashCodeUtility.GetHashForObjects(this.DisplayId, this.DisplayName);
        }

        public void Dispose()
        {
            // Without this, the camera's event keeps a reference to this instance and keeps
            // calling it.
            _camera.DisplayNameChanged -= this.camera_DisplayNameChanged;
        }

        private void fillDisplayName(string displayId, string displayName)
        {
            // A null id is only logged, and the method continues by building DisplayId from null.
            if (displayId == null)
            {
                Log.Error("[CameraIdentity]: {0} Camera.DisplayId is null.", _camera.Name);
            }

            this.DisplayName = _namingService.GetDisplayNameWithoutId(_camera, displayName);
            this.DisplayIdWithName = _namingService.GetShortDisplayName(_camera, displayId, displayName);

            this.DisplayId = new DisplayId(displayId);
            this.IsInitialized = true;
            CallHelper.Call(this, this.DisplayNameChanged);
        }
        #region Events handling

        private void camera_DisplayNameChanged(object sender, EventArgs e)
        {
            this.setDisplayIdAndName(true);
        }

        /// <summary>
        /// The id and name are read here, before any deferral, so a deferred fill uses the values
        /// from the moment of the event. Names starting with "hosts/" are skipped and the previous
        /// values are kept.
        /// </summary>
        private void setDisplayIdAndName(bool async = false)
        {
            string displayName = _camera.DisplayName;
            if (displayName.StartsWith("hosts/"))
            {
                return;
            }

            string displayId = _camera.DisplayId;
            Action setDisplayName = () => this.fillDisplayName(displayId, displayName);
            if (async)
            {
                setDisplayName.AsyncInvoke();
                return;
            }

            setDisplayName();
        }

        #endregion

        private bool isProfileInitialized()
        {
            return this._vendor != null && this._ip != null && this._model != null;
        }

        private void setProfile()
        {
            // Reads vendor, model and IP in that order. An exception is logged, and any values
            // assigned before it stay set.
            try
            {
                this.Vendor = _camera.IpDevice.Vendor;
                this.Model = _camera.IpDevice.Model;
                this.Ip = _camera.IpDevice.IPAddress;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[CameraIdentity] Error reading camera profile.");
            }
        }
    }
}
