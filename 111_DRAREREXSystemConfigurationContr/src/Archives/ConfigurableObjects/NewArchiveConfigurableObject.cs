/*
 * Represents an archive template that begins in the Adding state, with an empty name and the
 * template caption. Child property changes from the descriptor are forwarded to the validator and
 * then to the base. When the object gains a parent it takes the first unused colour, and
 * cancelling while it is in the Removing state detaches it instead of restoring it.
 */
using System.Drawing;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Archive;

namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    public class NewArchiveConfigurableObject : BaseConfigurableObject<INewArchiveTypeDescriptor>, IColorable, INewArchiveConfigurableObject, IAttentionFormattingMessage
    {
        /// <summary>
        /// CreateDescriptor returns this same instance, and the Color property reads and writes it
        /// directly.
        /// </summary>
        private readonly INewArchiveTypeDescriptor _descriptor;
        private readonly ArchivePropertyValidator _archiveValidator;

        public NewArchiveConfigurableObject(INewArchiveTypeDescriptor descriptor)
            : base(
                descriptor, string.Empty,
                StringResources.ArchiveConfigurationDialog_ArchiveTemplateCaption,
                DisplayableObjectType.ArchiveTemplate,
                ConfigurableObjectState.Adding)
        {
            _descriptor = descriptor;
            // Subscribed once in the constructor, so child changes reach OnObjectPropertyChanged
            // for this object's lifetime.
            _descriptor.ChildObjectPropertyChanged += descriptor_ChildObjectPropertyChanged;
            _archiveValidator = new ArchivePropertyValidator(this);
        }

        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return _descriptor;
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
        }

        public override void CancelChanges()
        {
            // Cancelling in the Removing state takes the template out of its parent rather than
            // running the base cancel logic.
            if (CurrentState == ConfigurableObjectState.Removing)
            {
                RemoveFromParent();
                return;
            }

            base.CancelChanges();
        }

        public Color Color
        {
            get
            {
                return _descriptor.ArchiveColor;
            }

            set
            {
                _descriptor.ArchiveColor = value;
            }
        }

        protected override void OnParentChanged()
        {
            base.OnParentChanged();
            // A colour is picked only on attach. Setting Parent to null keeps the current colour.
            if (Parent != null)
            {
                var archiveColorValidator = new ArchiveColorValidator(this);
                // The chosen colour is written straight to the descriptor through the Color
                // setter.
                Color = archiveColorValidator.GetFirstUnusedColor();
            }
        }

        protected override void OnObjectPropertyChanged(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
        {
            _archiveValidator.Validate(descriptor, e);
            // Unlike the existing-archive object, the base receives the descriptor that actually
            // changed.
            base.OnObjectPropertyChanged(descriptor, e);
        }

        private void descriptor_ChildObjectPropertyChanged(object sender, KeyValueDataEventArgs<IBaseObjectDescriptor, ObjectPropertyChangedEventArgs> e)
        {
            OnObjectPropertyChanged(e.Key, e.Value);
        }

        public string AttentionFormattingMessage()
        {
            return BusinessObject.AttentionFormattingMessage();
        }
    }
}
