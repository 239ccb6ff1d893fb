/*
 * Edits a message-board button: a close-on-click checkbox, three alignment radio buttons tagged 0
 * to 2, and five colour buttons tagged with their own image resource names. All values live in the
 * controls. The properties find their buttons by filtering the layout items on tag type, so labels
 * and the checkbox never match. Colour buttons act as a single choice through button_Click, which
 * unchecks all of them and then checks the clicked one.
 */
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption("MessageBoardButtonPropertyView_Name")]
    public class MessageBoardButtonPropertyView : BaseRulePropertyView
    {
        readonly CheckBox box = new CheckBox("Button.CheckBox");

        #region Colors check buttons

        /// <summary>
        /// Recomputed from the layout on each access; it relies on Layout being the BoxLayout built
        /// in the constructor.
        /// </summary>
        IEnumerable<Button> colorButtons
        {
            get
            {
                return (Layout as BoxLayout).Items.OfType<Button>().Where(x => x.Tag is string);
            }
        }

        #endregion

        #region Alignment check buttons

        IEnumerable<RadioButton> alignmentRadioButtons
        {
            get
            {
                // Only the alignment radios carry int tags, because createRadioButton is given
                // boxed integers.
                return (Layout as BoxLayout).Items.OfType<RadioButton>().Where(x => x.Tag is int);
            }
        }

        #endregion

        public MessageBoardButtonPropertyView()
        {
            BoxLayout layout = new BoxLayout();

            box.Text = StringResources.MessageBoardButtonPropertyView_Close;
            layout.Items.Add(box);

            layout.Items.Add(new Label(null)
            {
                Text = StringResources.MessageBoardButtonPropertyView_Alignment
            });

            // Left starts checked, so Column has a selection before any value is assigned.
            layout.Items.AddRange(new[]
            {
                createRadioButton(0, StringResources.MessageBoardButtonPropertyView_Left, true),
                createRadioButton(1, StringResources.MessageBoardButtonPropertyView_Center),
                createRadioButton(2, StringResources.MessageBoardButtonPropertyView_Right),
            });

            layout.Items.Add(new Label(null)
            {
                Text = StringResources.MessageBoardButtonPropertyView_Color
            });

            // Gray starts checked, so Image returns its resource name until another colour is
            // chosen.
            layout.Items.AddRange(new[]
            {
                createButton("Button.Color.grayBTN", StringResources.MessageBoardButtonPropertyView_ColorGray, true),
                createButton("Button.Color.blueBTN", StringResources.MessageBoardButtonPropertyView_ColorBlue),
                createButton("Button.Color.greenBTN", StringResources.MessageBoardButtonPropertyView_ColorGreen),
                createButton("Button.Color.yellowBTN", StringResources.MessageBoardButtonPropertyView_ColorYellow),
                createButton("Button.Color.redBTN", StringResources.MessageBoardButtonPropertyView_ColorRed),
            });

            this.Layout = layout;
        }

        #region Public properties

        public string Image
        {
            get
            {
                // Returns the resource name of the first checked colour button, or null when none
                // is checked.
                return this.colorButtons.FirstOrDefault(x => x.IsChecked)?.Tag as string;
            }
            set
            {
                // Checks the button whose tag equals the value and unchecks the others. For
                // example, "Button.Color.redBTN" selects red; an unknown value leaves none
                // checked.
                this.colorButtons.ForEach(x => x.IsChecked = string.Equals(x.Tag as string, value));
            }
        }

        #region Alignment

        public int Column
        {
            get
            {
                // Returns the checked radio's tag: 0 for left, 1 for centre, 2 for right.
                return (int)this.alignmentRadioButtons.FirstOrDefault(x => x.IsChecked).Tag;
            }
            set
            {
                // Values outside 0 to 2 leave every radio unchecked.
                this.alignmentRadioButtons.ForEach(x => x.IsChecked = (int)x.Tag == value);
            }
        }

        #endregion

        public bool IsCloseOnClick
        {
            get { return box.IsChecked; }
            set { box.IsChecked = value; }
        }

        #endregion

        #region Events

        void button_Click(object sender, global::System.EventArgs e)
        {
            // Clears all colours first so only the clicked button remains checked.
            this.colorButtons.ForEach(x => x.IsChecked = false);
            (sender as Button).IsChecked = true;
        }

        RadioButton createRadioButton(object tag, string text, bool isChecked = false)
        {
            return new RadioButton
            {
                Tag = tag,
                Text = text,
                Margin = new global::System.Windows.Forms.Padding(50, 0, 0, 0),
                IsChecked = isChecked,
            };
        }

        Button createButton(string imageName, string text, bool isChecked = false)
        {
            // The tag equals the image name, so the resource drawn on the button is also the value
            // reported by Image.
            Button button = new Button(imageName, false, false, false, highlightCheckItem: false)
            {
                Tag = imageName,
                Text = text,
                Margin = new global::System.Windows.Forms.Padding(50, 0, 0, 0),
                IsChecked = isChecked,
            };
            button.Click += button_Click;
            return button;
        }

        #endregion
    }
}
