/*
 * Edits a message-board image with a fit-to-frame checkbox, a load button and a fixed 100×100
 * preview widget that holds the picture. The load button opens a file dialog filtered to the
 * supported image extensions. A chosen file replaces the preview, sets IsUpdated and assigns a new
 * ImageGuid. Image exports the preview as a PNG stream and also accepts a stream to display.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;

using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MessageBoardImagePropertyView : BaseRulePropertyView
    {
        #region Fields

        /// <summary>
        /// Set to true only when a file is loaded; nothing in this class resets it.
        /// </summary>
        public bool IsUpdated;

        readonly UniversalWidget image = new UniversalWidget();
        readonly CheckBox fit = new CheckBox("Button.CheckBox");
        readonly Button button = new Button("Button.Color.grayBTN", false);

        /// <summary>
        /// Built once per type: a single filter entry grouping every supported image extension.
        /// </summary>
        static readonly string _supportedFilesFilter = FileFilterHelper.GetFilesFilter(new Dictionary<string, string[]>
                                                                                       {
                                                                                           { StringResources.FilterName_SupportedFiles, FileSystemConsts.IMAGE_FILE_EXTENSIONS },
                                                                                       });

        #endregion

        public MessageBoardImagePropertyView()
        {
            BoxLayout layout = new BoxLayout();
            fit.Text = StringResources.HostableTypeDescriptor_Panomorph_FitToFrame;
            layout.Items.Add(fit);
            layout.Items.Add(button);
            layout.Items.Add(image);
            // Equal minimum and maximum sizes fix the preview at 100×100 whatever the image size.
            image.MinimumSize = new global::System.Drawing.Size(100, 100);
            image.MaximumSize = new global::System.Drawing.Size(100, 100);
            button.Text = StringResources.HotKeysSettingsEditor_LoadHkConfigFromXmlText;

            button.Click +=
            (o, e) =>
            {
                // The dialog is disposed after use; cancelling leaves the image and both flags
                // unchanged.
                using (OpenFileDialog fileDialog = new OpenFileDialog {Filter = _supportedFilesFilter})
                    if (fileDialog.ShowDialog() == DialogResult.OK)
                    {
                        image.BackgroundImage = new WidgetFileImage(fileDialog.FileName, true);

                        IsUpdated = true;
                        // Each load gets a fresh identifier, so two successive loads are
                        // distinguishable.
                        ImageGuid = Guid.NewGuid();
                    }
            };

            Layout = layout;
        }

        #region Public properties

        public Guid ImageGuid { get; set; }

        public MemoryStream Image
        {
            get
            {
                if (this.image.BackgroundImage != null)
                {
                    MemoryStream stream = new MemoryStream();
                    // Encodes the frame at [0, 0] as PNG into a new stream on each call; the
                    // caller receives a separate stream every time.
                    this.image.BackgroundImage.CurrentImage[0, 0].Bitmap
                        .Save(stream, global::System.Drawing.Imaging.ImageFormat.Png);
                    // Rewinds the stream so a reader starts at the first byte.
                    stream.Position = 0;
                    return stream;
                }
                return null;
            }
            set
            {
                // Only a non-empty stream replaces the preview; a zero-length stream keeps the
                // current image.
                if (value.Length > 0)
                    this.image.BackgroundImage = new WidgetBitmap(new global::System.Drawing.Bitmap(value), true);
            }
        }

        public bool IsFit
        {
            get { return this.fit.IsChecked; }
            set { this.fit.IsChecked = value; }
        }

        #endregion
    }
}
