/*
 * Edits a string value that names a program to run. A text box mirrors ValueField, and every text
 * change triggers RefillData. A browse button opens a file dialog filtered to the executable
 * extensions for the current platform. The value counts as valid only when
 * PortabilityUtils.Common.SearchFile resolves it, with quotes trimmed, to a path ending in one of
 * those extensions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;


namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class ProgramPropertyView : ValuePropertyView<string>
	{
		/// <summary>
		/// Extensions are stored without the dot; the dot is added when comparing and is left out
		/// of the dialog filter data.
		/// </summary>
		static readonly string[] _extensionsWindows = new[] { "exe", "cmd", "bat" };
		static readonly string[] _extensionsLinux = new[] { "sh" };

		OpenFileDialog _browser;

		readonly TextBox _box = new TextBox(true, true);
		readonly Button _button = new Button("Button.Folder");

		public ProgramPropertyView()
		{
			var mainLayout = new TableLayout { ProcessInvisibleItems = true };
			var contentLayout = new TableLayout();
			contentLayout.Add(_box, 0, 0);
			contentLayout.Add(_button, 1, 0);
			_button.FixedSize = new Size(23, 23);
			mainLayout.Padding = LAYOUT_PADDING;
			mainLayout.Add(Label, 0, 0, Alignment.LEFT);
			Label.MinimumSize = new Size(100, 0);
			Label.Padding = new Padding(0, 3, 0, 0);
			Label.AutoSize = false;
			mainLayout.Add(ValidationIcon, 1, 0);
			// The text box and browse button span two columns to the right of the label and the
			// error icon.
			mainLayout.Add(contentLayout, 2, 0, 2, 1);
			_box.TextChanged += (o, e) => { RefillData(); };
			_button.Click += onBrowseClick;
			Layout = mainLayout;
		}

		protected override async Task FillControls()
		{
			_box.Text = ValueField;
			UpdateValidationState();
		}

		/// <summary>
		/// Unix platforms accept only "sh" scripts; all other platforms accept exe, cmd and bat.
		/// </summary>
		static IEnumerable<string> Extensions =>
			PortabilityUtils.IsRunUnderUnix ? _extensionsLinux : _extensionsWindows;

		protected override void FillData()
		{
			ValueField = _box.Text;
			UpdateValidationState();
		}

		protected override bool IsThisValid => IsExecutableFileExist(ValueField);

		public override void Dispose()
		{
			base.Dispose();
			_browser?.Dispose();
		}
		private bool IsExecutableFileExist(string commandLine)
		{
			// Surrounding quotes are trimmed, because browsing stores the chosen file in quotes;
			// for example "\"run.sh\"" is searched as run.sh.
			var path = PortabilityUtils.Common.SearchFile(commandLine?.Trim('\"'));
			return Extensions.Any(ext => path.EndsWith($".{ext}"));
		}

		private void onBrowseClick(object sender, EventArgs e)
		{
			// The dialog is created on first use and reused after that; Dispose releases it.
			if (_browser == null)
			{
				_browser = new OpenFileDialog();
			}

			var fileTypeDictionary = new Dictionary<string, string[]>
			{
				{ StringResources.AutomaticRule_ExeFilter, Extensions.ToArray() }
			};

			_browser.Filter = FileFilterHelper.GetFilesFilter(fileTypeDictionary);

			if (_browser.ShowDialog(GetRootPane().PeerContainer.FindForm()) == global::System.Windows.Forms.DialogResult.OK)
			{
				// The chosen path is quoted, and IsExecutableFileExist strips the quotes again
				// before searching.
				_box.Text = $"\"{_browser.FileName}\"";
			}
		}
	}
}
