using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using ConfiguratorInterface;

namespace VMDA_UI
{
	/// <summary>
	/// The VMDA monitor window: the user's search criteria as a tree and, where the configuration enables the console,
	/// the VMDA code they build. It works beside the MONITOR its configuration names, found in the same layout. Where
	/// the window stands is the layout's (LayoutConfig, in pixels); the criteria are the user's.
	/// </summary>
	public class VmdaUI : IUserObject
	{
		static XmlSerializer xml = new XmlSerializer(typeof(VmdaMonitorConfig));
		static XmlSerializer xmlLayout = new XmlSerializer(typeof(LayoutConfig));
		static XmlSerializer xmlCriteria = new XmlSerializer(typeof(ConditionsBind));

		string name;
		VmdaMonitorConfig configuration;
		LayoutConfig layoutConfiguration = new LayoutConfig();
		ConditionsBind criteria;
		ILayout theLayout;
		Form theForm;

		public VmdaUI(IManager mgr, Stream stream, string uid)
		{
			name = mgr.GetFriendlyName(uid, true);
			configuration = (VmdaMonitorConfig)xml.Deserialize(stream);
		}

		/// <summary>Without stored criteria: any object active in the default region.</summary>
		private static ConditionsBind DefaultCriteria()
		{
			ConditionsBind result = new ConditionsBind(ConditionType.and);
			result.Items.Add(new Activity());
			return result;
		}

		#region IUserObject Members

		public void Init(ILayout layout, Stream layoutConfig, Stream userConfig)
		{
			InitAdmin(layout, layoutConfig);
			if (userConfig != null && userConfig.Length > 0)
				criteria = (ConditionsBind)xmlCriteria.Deserialize(userConfig);
		}

		public void InitAdmin(ILayout layout, Stream layoutConfig)
		{
			theLayout = layout;
			// Nothing stored yet (an empty or missing stream) leaves the size to the window.
			layoutConfiguration = layoutConfig != null && layoutConfig.Length > 0 ? (LayoutConfig)xmlLayout.Deserialize(layoutConfig) : new LayoutConfig();
			criteria = DefaultCriteria();
		}

		public void ShowForm(Form parent)
		{
			if (theForm != null)
				theForm.Dispose();
			theForm = new Form();
			theForm.Text = name;
			theForm.ShowInTaskbar = false;
			if (layoutConfiguration.w > 0 && layoutConfiguration.h > 0)
			{
				theForm.StartPosition = FormStartPosition.Manual;
				theForm.Bounds = new Rectangle(layoutConfiguration.x, layoutConfiguration.y, layoutConfiguration.w, layoutConfiguration.h);
			}

			TreeView tree = new TreeView();
			tree.Name = "criteriaTree";
			tree.Dock = DockStyle.Fill;
			tree.Nodes.Add(criteria.CreateTree(Strings.ResourceManager));
			tree.ExpandAll();
			theForm.Controls.Add(tree);

			if (configuration.enableConsole)
			{
				// The classes of the database's schema are not known here, so a criterion of any class names none.
				TextBox console = new TextBox();
				console.Name = "console";
				console.Dock = DockStyle.Bottom;
				console.ReadOnly = true;
				console.Text = criteria.Build(new string[0], true, 1.0);
				theForm.Controls.Add(console);
			}

			// The monitor that shows what is found must stand in the same layout.
			Label status = new Label();
			status.Name = "status";
			status.Dock = DockStyle.Bottom;
			status.Text = configuration.monitor != "" && (theLayout == null || theLayout.GetUserObject(configuration.monitor) == null)
				? Strings.Error_MonitorNotFound : Strings.Ready_Status;
			theForm.Controls.Add(status);

			theForm.Show(parent);
		}

		public void HideForm()
		{
			if (theForm == null || !theForm.Visible)
				return;
			KeepBounds();
			theForm.Hide();
		}

		public void SaveUserConfiguration(Stream userConfig)
		{
			xmlCriteria.Serialize(userConfig, criteria);
		}

		public void SaveLayoutConfiguration(Stream layoutConfig)
		{
			if (theForm != null && theForm.Visible)
				KeepBounds();
			xmlLayout.Serialize(layoutConfig, layoutConfiguration);
		}

		public void Dispose()
		{
			HideForm();
			if (theForm != null)
			{
				theForm.Dispose();
				theForm = null;
			}
		}

		#endregion

		private void KeepBounds()
		{
			layoutConfiguration.x = theForm.Left;
			layoutConfiguration.y = theForm.Top;
			layoutConfiguration.w = theForm.Width;
			layoutConfiguration.h = theForm.Height;
		}
	}
}
