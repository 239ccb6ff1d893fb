/*
 * Holds the settings a message board is built from: message text, flags, camera modes, buttons,
 * text color and font, and a picture. The converting constructor copies them from the Norvivio
 * layout type. It copies plain values, rebuilds each button as a new object, and keeps color and
 * font only when the Norvivio helpers can read them. It downloads the picture synchronously
 * through the service locator, so the locator must be set up before this constructor runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;
using Font = System.Drawing.Font;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    [Serializable]
    public class MessageBoardButtonParams
    {
        public string Text;
        public string Macro;
        public string Image;
        public int Column;
        public bool IsCloseOnClick;

        /// <summary>
        /// Compares all five fields by value, with ordinal string equality; other must be non-null.
        /// </summary>
        public bool Equals(MessageBoardButtonParams other)
        {
            return Text == other.Text &&
                   Macro == other.Macro &&
                   Image == other.Image &&
                   Column == other.Column &&
                   IsCloseOnClick == other.IsCloseOnClick;
        }
    }

    /// <summary>
    /// The picture a message board shows: its id on the server, the picture itself, whether it is
    /// stretched to fit the board, and whether the editor has changed it.
    /// </summary>
    [Serializable]
    public class MessageBoardImageParams
    {
        public Guid ImageId { get; set; }
        public MemoryStream Image { get; set; }
        public bool IsFit { get; set; }
        public bool IsUpdated { get; set; }
    }

    [Serializable]
    public class MessageBoardRulesParams
    {
        /// <summary>
        /// Starts with an empty button list and an empty message so neither is null; everything
        /// else keeps its default.
        /// </summary>
        public MessageBoardRulesParams()
        {
            Buttons = new List<MessageBoardButtonParams>();
            Message = string.Empty;
        }

        public string Message { get; set; }
        public bool IsShowLastEvent { get; set; }
        public bool IsCommentNeeded { get; set; }
        public bool IsCommentRequired { get; set; }
        public bool IsActiveCameraMode { get; set; }
        public bool IsAlertCameraMode { get; set; }
        public bool IsRelatedCameraMode { get; set; }
        public bool IsRelatedToLinkedCameraMode { get; set; }
        public List<MessageBoardButtonParams> Buttons { get; set; }
        public bool IsShowEvents { get; set; }
        public global::System.Drawing.Color TextColor { get; set; }
        public Font TextFont { get; set; }
        public MessageBoardImageParams Image { get; set; }

        public MessageBoardRulesParams(Norvivio.Bl.Layout.MessageBoardRulesParams other, string layoutID)
        {
            Message = other.Message;
            IsShowLastEvent = other.IsShowLastEvent;
            IsCommentNeeded = other.IsCommentNeeded;
            IsCommentRequired = other.IsCommentRequired;
            IsActiveCameraMode = other.IsActiveCameraMode;
            IsAlertCameraMode = other.IsAlertCameraMode;
            IsRelatedCameraMode = other.IsRelatedCameraMode;
            IsRelatedToLinkedCameraMode = other.IsRelatedToLinkedCameraMode;
            // Each button is copied into a fresh MessageBoardButtonParams, so the result shares no
            // button objects with other; other.Buttons must not be null.
            Buttons = other.Buttons.Select(b => new MessageBoardButtonParams
            {
                Macro = b.Macro,
                IsCloseOnClick = b.IsCloseOnClick,
                Column = b.Column,
                Text = b.Text,
                Image = b.Image
            }).ToList();
            IsShowEvents = other.IsShowEvents;

            // When the stored color cannot be read, TextColor stays default(Color), i.e.
            // Color.Empty; likewise an unreadable font leaves TextFont null.
            if (Norvivio.Bl.Layout.MessageBoardRulesParams.TryGetColor(other.TextColor, out var color))
            {
                TextColor = color;
            }

            if (Norvivio.Bl.Layout.MessageBoardRulesParams.TryGetFont(other.TextFont, out var font))
            {
                TextFont = font;
            }

            // A source without an image leaves Image null; new Guid throws FormatException if the
            // stored id string is not a GUID.
            if (other.Image != null)
            {
                Image = new MessageBoardImageParams();
                Image.ImageId = new Guid(other.Image.ImageId);
                Image.IsFit = other.Image.IsFit;
                // Runs the download on the thread pool and blocks until it ends, so the
                // constructor returns with the stream already set; a failed download surfaces as
                // an AggregateException. IsUpdated stays false.
                Task.Run(async () => Image.Image = await loadMassageBoardImage(other.Image.ImageId, layoutID)).Wait();
            }
        }

        /// <summary>
        /// Resolves IBusinessLayerProvider on every call and returns the layout configuration's
        /// download of the given image for the given layout.
        /// </summary>
        private async Task<MemoryStream> loadMassageBoardImage(string imageId, string layoutId)
        {
            var businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            return await businessLayerProvider.LayoutManager.LayoutConfiguration.DownloadLayoutImage(imageId, layoutId);
        }
    }
}
