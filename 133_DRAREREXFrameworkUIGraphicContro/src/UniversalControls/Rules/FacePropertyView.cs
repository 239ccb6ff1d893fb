using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Face (and image) search parameter: the face to look for, picked from a picture file or
    /// given by the criterion, the similarity threshold and the result order.
    /// </summary>
    public class FacePropertyView : ArchiveSearchPropertyView<FaceParameter>
    {
        static readonly string _supportedFilesFilter = FileFilterHelper.GetFilesFilter(new Dictionary<string, string[]>
                                                                                       {
                                                                                           { StringResources.FilterName_SupportedFiles, FileSystemConsts.IMAGE_FILE_EXTENSIONS },
                                                                                       });

        protected readonly SpinEdit Spin = new SpinEdit(66, false, false);
        /// <summary>
        /// Unchecked sorts by similarity, checked by time, as in the prompt search.
        /// </summary>
        protected readonly Button Sort = new CheckBox("Button.DetectorsButtons.series_btn");
        protected readonly TextBox FileNameTextBox = new TextBox(true, true);
        protected readonly Button Button = new Button("Button.Color.grayBTN", false);
        protected readonly UniversalWidget Image = new UniversalWidget();
        /// <summary>
        /// Takes the picture file named in the text box as the face to search.
        /// </summary>
        protected readonly Button Add = new Button("Button.Color.grayBTN", false);

        public FacePropertyView() : this(true)
        {
        }

        /// <param name="createLayout">false leaves the layout to the derived view.</param>
        protected FacePropertyView(bool createLayout)
        {
            Spin.Min = SearchFragmentEventFilter.MIN_SIMILARITY;
            Spin.Max = SearchFragmentEventFilter.MAX_SIMILARITY;
            Spin.ValueChanged += (o, e) => RefillData();

            Sort.FixedSize = new Size(32, 32);
            Sort.IsChecked = false;
            Sort.ToolTipInfo.Title = StringResources.ArchiveFragmentsSearch_SortBySimilarity;
            Sort.CheckedChanged += sort_CheckedChanged;

            FileNameTextBox.Margin = new Padding(10, 2, 2, 2);
            Button.Text = "...";
            Button.Click += button_Click;
            Add.Text = StringResources.Global_Add;
            Add.Click += (o, e) => addFace(FileNameTextBox.Text);

            Image.MinimumSize = new Size(100, 100);
            Image.MaximumSize = new Size(100, 100);

            if (!createLayout)
                return;

            var layout = new TableLayout();
            layout.Add(new Label(StringResources.ArchiveFragmentsSearch_Similarity), 0, 0, null);
            layout.Add(Spin, 1, 0, null);
            layout.Add(Sort, 2, 0, null);
            layout.Add(FileNameTextBox, 0, 1, 2, 1, null);
            layout.Add(Button, 2, 1, null);
            layout.Add(Image, 0, 2, 2, 1, null);
            layout.Add(Add, 2, 2, null);
            layout.Padding = new Padding(4, 4, 0, 0);
            Layout = layout;
        }

        protected override async Task FillControls()
        {
            Spin.Value = Parameter.Similarity;
            FileNameTextBox.Text = Parameter.Face;
            Image.BackgroundImage = Parameter.FaceImage == null ? null : new WidgetBitmap(new Bitmap(Parameter.FaceImage), true);
            fillFilter();
        }

        protected override void FillData()
        {
            Parameter.Similarity = Spin.Value;
            fillFilter();
        }

        private void fillFilter()
        {
            Source.Filter.IsFace = Parameter.IsFace;
            Source.Filter.FaceId = Parameter.FaceID;
            Source.Filter.FaceImage = Parameter.FaceImage;
            Source.Filter.FaceImageFile = Parameter.Face;
            Source.Filter.FaceSimilarity = Parameter.Similarity;
            Source.Filter.FaceSort = !Sort.IsChecked;
        }

        private void button_Click(object sender, EventArgs e)
        {
            using (var fileDialog = new OpenFileDialog { Filter = _supportedFilesFilter })
                if (fileDialog.ShowDialog() == DialogResult.OK)
                    FileNameTextBox.Text = fileDialog.FileName;
        }

        /// <summary>
        /// The whole picture is the face area, as for a criterion made from an image.
        /// </summary>
        private void addFace(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;

            var image = global::System.Drawing.Image.FromFile(fileName);
            Parameter.Face = fileName;
            Parameter.FaceImage = image;
            Parameter.ImageRatio = (float)image.Width / image.Height;
            Parameter.Rectangle = new RectangleF(0, 0, image.Width, image.Height);
            RefillControls();
        }

        private void sort_CheckedChanged(object sender, EventArgs e)
        {
            Sort.ToolTipInfo.Title = Sort.IsChecked
                ? StringResources.ArchiveFragmentsSearch_SortByTime
                : StringResources.ArchiveFragmentsSearch_SortBySimilarity;
            Source.Filter.FaceSort = !Sort.IsChecked;
        }
    }
}
