/*
 * A search result thumbnail for a single time point that appends a shortened user comment below
 * the label text built by the base thumbnail.
 */
using System;
using System.Drawing;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments
{
    public class SearchCommentFragmentThumbnail : SearchFragmentThumbnail
    {
        /// <summary>
        /// The comment is cut to this many characters through StringHelper.GetLimitedString in the
        /// constructor.
        /// </summary>
        private const int MAX_COMMENT_LENGTH_CHARS = 32;

        public const string COMMENT_LABEL_SKIN_ID = "{21816962-67AC-4B26-9ECD-7FF1FF07FF24}";
        public const int TEXT_BOTTOM_MARGIN = 5;

        private readonly string _userComment;

        /// <summary>
        /// The base thumbnail gets a time range built from the single fragment position, an empty
        /// rectangle and an empty string.
        /// </summary>
        public SearchCommentFragmentThumbnail(string skinId, IUIControlsFactory factory, Guid trackId, ICameraAdapter cameraAdapter,
            Guid eventId, DateTime fragmentPosition, IAlert alert, string userComment, bool useZoomOnAlertObject, 
            DetectorEventArgs detectorEventArgs,
            IImageButtonRenderer thumbnailRenderer) 
            : base(skinId, factory, trackId, cameraAdapter, eventId, 
                  new TimeRange(fragmentPosition), alert, useZoomOnAlertObject, RectangleF.Empty, 
                  detectorEventArgs, thumbnailRenderer, "")
        {
            _userComment = StringHelper.GetLimitedString(userComment, MAX_COMMENT_LENGTH_CHARS, true);
        }

        protected override void BuildLabelText(StringBuilder textBuilder)
        {
            base.BuildLabelText(textBuilder);
            // A line break is added only when the base wrote text, so a thumbnail with no base
            // label shows the comment alone, with no leading blank line.
            if (textBuilder.Length > 0)
            {
                textBuilder.AppendLine();
            }
            textBuilder.Append(_userComment);
        }
    }
}
