/*
 * Holds the editable default-archive choice for one camera, with one link per archive telling
 * whether that archive has a storage binding for the camera. The choice starts from the camera's
 * stored default. Setting it raises DefaultArchive and marks the descriptor Changed. Update
 * reverts the choice to the stored value, and NotifyBindingsUpdated drops a choice whose archive
 * has lost its binding. Camera display-name changes are forwarded as DisplayName notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public sealed class CameraDefaultArchiveDescriptor : BaseObjectDescriptor, ICameraDefaultArchiveDescriptor
    {
        private IArchive _defaultArchive;

        public event PropertyChangedEventHandler PropertyChanged;

        public CameraDefaultArchiveDescriptor(
            IBaseObjectDescriptor hostSummaryInfoTypeDescriptor,
            ICameraAdapter camera,
            IArchive[] archives)
            : base(false, hostSummaryInfoTypeDescriptor)
        {
            this.Camera = camera;
            // Camera must be assigned first, because building the links looks up each archive's
            // binding by Camera.Name.
            this.SetActualArchives(archives);
            this._defaultArchive = this.Camera.Camera.DefaultArchive;

            this.Camera.DisplayNameChanged += cameraAdapter_DisplayNameChanged;
        }

        public ICameraAdapter Camera { get; private set; }
        public CameraArchiveLink[] Archives { get; set; }

        public IArchive DefaultArchive
        {
            get { return this._defaultArchive; }
            set
            {
                // Assigning the same reference does nothing, so no notification fires and the
                // editing status stays as it was.
                if (this._defaultArchive == value)
                {
                    return;
                }

                this._defaultArchive = value;
                this.onPropertyChanged("DefaultArchive");
                this.EditingStatus = EditingStatus.Changed;
            }
        }

        public void SetActualArchives(IArchive[] archives)
        {
            this.Archives = this.createArchiveLinks(archives);
        }

        public void NotifyBindingsUpdated()
        {
            // An unset choice takes the camera's stored default, and so does a choice whose link
            // is missing or unbound. For example, with links A (bound) and B (now unbound) and B
            // chosen, the choice reverts to the camera's default. Listeners are told about
            // ArchiveLinks, not DefaultArchive.
            if (this._defaultArchive == null)
            {
                this._defaultArchive = this.Camera.Camera.DefaultArchive;
            }
            else
            {
                CameraArchiveLink archive = this.Archives.FirstOrDefault(a => a.Archive == this._defaultArchive);
                if (archive == null || !archive.IsBound)
                {
                    this._defaultArchive = this.Camera.Camera.DefaultArchive;
                }
            }
            this.onPropertyChanged("ArchiveLinks");
        }

        public override void Dispose()
        {
            this.Camera.DisplayNameChanged -= cameraAdapter_DisplayNameChanged;
            this.Archives = null;
            base.Dispose();
        }

        /// <summary>
        /// Discards the edit by reloading the camera's stored default. DefaultArchive is raised
        /// only when the value differs, and the status is reset to Unchanged in every case.
        /// </summary>
        protected override void Update()
        {
            if (this._defaultArchive != this.Camera.Camera.DefaultArchive)
            {
                this._defaultArchive = this.Camera.Camera.DefaultArchive;
                this.onPropertyChanged("DefaultArchive");
            }

            this.EditingStatus = EditingStatus.Unchanged;
        }

        /// <summary>
        /// Left empty, so the status is set only by the DefaultArchive setter and by Update.
        /// </summary>
        protected override void UpdateEditingStatus()
        {
        }

        /// <summary>
        /// No properties are exposed to the property grid.
        /// </summary>
        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return new List<PropertyDescriptor>();
        }

        /// <summary>
        /// Builds one link per input archive, in the same order; IsBound is true when the archive
        /// has an IStorageArchiveBinding for this camera's name.
        /// </summary>
        private CameraArchiveLink[] createArchiveLinks(IArchive[] archives)
        {
            return
                archives.Select(
                    archive =>
                        new CameraArchiveLink()
                        {
                            Archive = archive,
                            IsBound = archive.GetBinding<IStorageArchiveBinding>(this.Camera.Name) != null
                        }).ToArray();
        }

        private void cameraAdapter_DisplayNameChanged(object sender, EventArgs e)
        {
            this.onPropertyChanged("DisplayName");
        }

        private void onPropertyChanged(string propertyName)
        {
            // The handler is copied before the null check, so an unsubscribe on another thread
            // between the check and the call cannot lead to invoking null.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
