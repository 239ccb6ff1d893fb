/*
 * Edits the message board image rule through one MessageBoardImagePropertyView, converting between
 * it and MessageBoardImageParams. Reading DataSource builds a new params object from the view's
 * fit flag, image, image Guid and updated flag. Writing copies those four values back, but only
 * for image params that carry an image.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.MessageBoardEditor_Rules_Image))]
    public class MessageBoardImageRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardImagePropertyView>();
        }

        public override object DataSource
        {
            get
            {
                // A new params object is built on each read, and its ImageId is taken from the
                // view's ImageGuid.
                var messageBoardImageParams = new MessageBoardImageParams();

                var messageBoardImagePropertyView = PropertyControls<MessageBoardImagePropertyView>().First();
                messageBoardImageParams.IsFit = messageBoardImagePropertyView.IsFit;
                messageBoardImageParams.Image = messageBoardImagePropertyView.Image;
                messageBoardImageParams.ImageId = messageBoardImagePropertyView.ImageGuid;
                messageBoardImageParams.IsUpdated = messageBoardImagePropertyView.IsUpdated;

                return messageBoardImageParams;
            }
            set
            {
                // The value is passed to the base in every case, before any type check.
                base.DataSource = value;
                if (value is MessageBoardImageParams messageBoardImageParams)
                {
                    // Params without an image, or any value of another type, leave the view's
                    // previous values untouched.
                    if (messageBoardImageParams.Image != null)
                    {
                        var messageBoardImagePropertyView = PropertyControls<MessageBoardImagePropertyView>().First();
                        if (messageBoardImagePropertyView != null)
                        {
                            messageBoardImagePropertyView.IsUpdated = messageBoardImageParams.IsUpdated;
                            messageBoardImagePropertyView.ImageGuid = messageBoardImageParams.ImageId;
                            messageBoardImagePropertyView.IsFit = messageBoardImageParams.IsFit;
                            // Image is assigned after the updated flag, the Guid and the fit flag
                            // have been set.
                            messageBoardImagePropertyView.Image = messageBoardImageParams.Image;
                        }
                    }

                }
            }
        }
    }
}
