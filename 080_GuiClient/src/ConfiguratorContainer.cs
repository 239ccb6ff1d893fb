/*
 * A WinForms control that lets the user edit one object's configuration, which is kept on a remote
 * configuration service, through a plug-in IConfigurator, along with the object's meta config:
 * startup type, launcher ID and short and long friendly-name formats. The constructor parses the
 * uid, builds the name formatter, moves the configurator's pages into the tab control and connects
 * to the service. It then loads the document and the meta config for the current revision. The
 * Load event fills the General tab and only then subscribes to its change events. ConfigChanged is
 * the single place that enables Save and marks the title, and Save posts the document against
 * _currentRevision, reconnecting once on a transient CORBA error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

using omg.org.CosNaming;
using omg.org.CORBA;

using garvito.ngp.Application;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.Configuration_package;

using System.Xml.Serialization;
using System.IO;
using ConfiguratorInterface;

namespace GuiClient
{
	public partial class ConfiguratorContainer : UserControl
	{
		private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(MetaConfig));

		private System.ComponentModel.IContainer components;

		private ManagerImpl _manager;
		/// <summary>
		/// Plug-in that owns the configuration UI and the document; it can supply its own tab pages
		/// or one control.
		/// </summary>
		private IConfigurator _configurator;
		private ObjectName _objectName;
		/// <summary>
		/// Remote configuration handle; ReconnectConfiguration replaces it when the connection is
		/// lost.
		/// </summary>
		private garvito.ru.InfraServer.Configuration _configuration;
		
		/// <summary>
		/// Revision the shown document came from; PutConfigDocument takes it by ref, so a
		/// successful save moves it forward.
		/// </summary>
		private RevisionInfo _currentRevision;
		private MetaConfig _metaConfig;
		private FriendlyNameFormatter _fnameFormatter;
		/// <summary>
		/// Robust wrapper that builds a GuiManagerNew from the root container through the given
		/// delegate; only legacy names use it.
		/// </summary>
		private Robust<GuiManagerNew> _guiManager;
		/// <summary>
		/// An empty format here means none was chosen in this control, so ConfigChanged falls back
		/// to the meta config's forms.
		/// </summary>
		private string m_shortFormat=string.Empty;
		private string m_longFormat=string.Empty;
		
		/// <summary>
		/// The order matters: _objectName must exist before InitFormatter, _guiManager before
		/// ReconnectConfiguration, and _metaConfig before ConfigChanged(false), which reads
		/// _metaConfig.name.
		/// </summary>
		public ConfiguratorContainer(ManagerImpl manager, IConfigurator configurator, string uid)
		{
			_manager = manager;
			
			_configurator = configurator;
			
			_objectName = ObjectName.Parse(uid);
			InitializeComponent();
			
			InitFormatter();
			
			// With no pages from the configurator, its control goes on the built-in Configuration
			// tab. Otherwise both built-in pages are removed, the configurator's pages are moved
			// in, and General is re-added so it comes last.
			TabControl.TabPageCollection tabPageCollection = configurator.TabPages;
			if (tabPageCollection == null)
			{
				tabConfigPage.Controls.Add(configurator.Control);
				tabConfigPage.HandleDestroyed += new EventHandler(Control_HandleDestroyed);
			}
			else
			{
				tabControl.TabPages.Remove(tabConfigPage);
				tabControl.TabPages.Remove(tabGeneralPage);
				tabControl.HandleDestroyed += new EventHandler(Control_HandleDestroyed);
				
				try
				{
					// The loop always takes index 0, because RemoveAt shifts the rest down; the
					// counter only makes it run Count times. With pages A, B, C, they are added as
					// A, B, C.
					for (int i = tabPageCollection.Count; i > 0; i--)
					{
						TabPage tabPage = tabPageCollection[0];
						tabPageCollection.RemoveAt(0);

						tabControl.TabPages.Add(tabPage);
						tabPage.AutoScroll = true;
					}
					
					tabControl.TabPages.Add(tabGeneralPage);
				}
				catch (Exception e)
				{
					Utils.Log(e);
					MessageBox.Show(ParentForm, e.ToString());
				}
			}

			configurator.Control.Dock = DockStyle.Fill;
			
			labelName.Text = manager.GetFriendlyName(_objectName.ToString(), true);
		
			_guiManager = new Robust<GuiManagerNew>(
				delegate { return new GuiManagerNew(_manager.RootContainer); }
			);
			
			ReconnectConfiguration();
			
			string prefix = string.Format("{0}.{1}.{2}.",
				_objectName.ObjectParent, _objectName.ObjectType, _objectName.ObjectId);
			
			BlobIterator docBlob;
			// This also sets _currentRevision, which the later saves send back to the service.
			_configuration.GetConfigDocument(out docBlob, out _currentRevision);
			try
			{
				Stream inputStream = BlobIteratorClient.ToStream(docBlob);
				configurator.LoadConfiguration(inputStream);
				inputStream.Close();
			}
			catch (Exception e)
			{
				// Any load failure ends construction with only the inner message kept.
				throw new ApplicationException("Could not parse the configuration document: "+e.Message);							
			}

			_metaConfig = _configuration.GetMetaConfigByRevision(_currentRevision);
						
			// ShortFormat and LongFormat are still empty here, so the title is built from the meta
			// config's stored forms and Save starts disabled.
			ConfigChanged(false);
			configurator.ConfigChanged += new ConfigChangedEventHandler(configurator_ConfigChanged);
		}

		private void InitFormatter()
		{
			_fnameFormatter = new FriendlyNameFormatter();
			
			_fnameFormatter.HostName = _manager.HostName;
			_fnameFormatter.DomainName = _manager.GetDomain();
			_fnameFormatter.ObjectParent = _objectName.ObjectParent;
			_fnameFormatter.ObjectType = _objectName.ObjectType;
			_fnameFormatter.ObjectId = _objectName.ObjectId;
			_fnameFormatter.AccessPointId = "[can't use]";
			_fnameFormatter.ObjectHumanReadableName = _manager.GetHumanReadableName(_objectName);
		}
		/// <summary>
		/// Unique and Human names bind directly through the naming context. Legacy names look up
		/// the parent's config repository via the GUI manager. If the legacy lookup fails, the
		/// error delegate only reads the message, so _configuration is left as it was.
		/// </summary>
		private void ReconnectConfiguration()
		{
			switch (_objectName.NameType)
			{
				case ENameType.Unique:
				case ENameType.Human:
					_configuration = new ConfigurationNew(_objectName, _manager.RootContainer.RootNamingContext);
					break;
				
				case ENameType.Legacy:
					_guiManager.ExecuteMethod(
						delegate(GuiManagerNew manager)
						{
							_configuration = manager.GetConfigRepository(_objectName.ObjectParent).GetConfig(_objectName.ToCosName());
						},
						delegate(Exception e)
						{
							string message = e.Message;
						}
					);
					break;
					
				default:
					throw new Exception("Unsupported object name type: "+_objectName.NameType);
			}			
		}
		
		private void Control_HandleDestroyed(object sender, EventArgs e)
		{
		}

		private void configurator_ConfigChanged(object sender, ConfigChangedEventArgs args)
		{
			ConfigChanged(args.IsChanged);
		}

		/// <summary>
		/// A true value enables Save and appends " *" once; the EndsWith check stops repeated edits
		/// from stacking asterisks. A false value rebuilds the short name into the formatter and
		/// the long name into the title, with a format set in this control taking priority over the
		/// stored one. For example, an empty ShortFormat with a stored ShortForm uses the stored
		/// form. An empty result format leaves that name untouched.
		/// </summary>
		private void ConfigChanged(bool isChanged)
		{
			buttonSave.Enabled = isChanged;
			
			if (!isChanged)
			{
				string shortFormat = (ShortFormat==string.Empty)?_metaConfig.name.ShortForm:ShortFormat;
				if (shortFormat!=string.Empty)
				{
					_fnameFormatter.ShortFriendlyName = _fnameFormatter.Format(shortFormat);
				}
				
				string longFormat = (LongFormat==string.Empty)?_metaConfig.name.LongForm:LongFormat;
				if (longFormat!=string.Empty)
				{
					labelName.Text = _fnameFormatter.Format(longFormat);
				}
			}
			else
			{
				if (!labelName.Text.EndsWith(" *"))
				{
					labelName.Text += " *";
				}
			}
		}
		
		private string ShortFormat
		{
			get
			{
				return m_shortFormat;
			}
			// Both boxes are refreshed because GetLongFriendlyName formats the short name first
			// and hands it to the formatter.
			set
			{
				if (value==m_shortFormat) return;
				m_shortFormat = value;
				tbFriendlyNameShort.Text = GetShortFriendlyName();
				tbFriendlyNameLong.Text = GetLongFriendlyName();
			}
		}
		
		private string LongFormat
		{
			get
			{
				return m_longFormat;
			}
			set
			{
				if (value==m_longFormat) return;
				m_longFormat = value;
				tbFriendlyNameLong.Text = GetLongFriendlyName();
			}
		}
		
		/// <summary>
		/// The formatter's ShortFriendlyName is set to this fixed text before the short format is
		/// formatted, so a value from an earlier call is not carried into it.
		/// </summary>
		private string GetShortFriendlyName()
		{
			string shortFriendlyName = string.Empty;
			_fnameFormatter.ShortFriendlyName = "[can't use]";
			if (ShortFormat != string.Empty)
			{
				shortFriendlyName = _fnameFormatter.Format(ShortFormat);
			}
			return shortFriendlyName;
		}
		
		/// <summary>
		/// The short name is rebuilt and given to the formatter first, so the long format sees the
		/// current short format's result; an empty LongFormat yields an empty string.
		/// </summary>
		private string GetLongFriendlyName()
		{
			string longFriendlyName = string.Empty;
			if (LongFormat != string.Empty)
			{
				_fnameFormatter.ShortFriendlyName = GetShortFriendlyName();
				longFriendlyName = _fnameFormatter.Format(LongFormat);
			}
			return longFriendlyName;
		}
		
		/// <summary>
		/// An empty stored form is replaced by the formatter's default and flagged as a change, so
		/// the default can then be saved.
		/// </summary>
		private void LoadShortFriendlyName(MetaConfig metaConfig)
		{
			if (metaConfig.name.ShortForm == string.Empty)
			{
				ShortFormat = _fnameFormatter.GetDefault(true);
				ConfigChanged(true);
			}
			else
			{
				ShortFormat = metaConfig.name.ShortForm;
			}
		}
		
		private void LoadLongFriendlyName(MetaConfig metaConfig)
		{
			if (metaConfig.name.LongForm == string.Empty)
			{
				LongFormat = _fnameFormatter.GetDefault(false);
				ConfigChanged(true);
			}
			else
			{
				LongFormat = metaConfig.name.LongForm;
			}
		}
		
		/// <summary>
		/// The combo is matched by item text; a startup type outside these three cases leaves the
		/// selection unchanged. The short format is loaded before the long one because the long
		/// text is formatted using ShortFormat.
		/// </summary>
		private void LoadMetaConfig()
		{
			switch (_metaConfig.eStartupType)
			{
				case StartupType.ST_AUTOMATIC: comboStartupType.SelectedIndex = comboStartupType.Items.IndexOf("Automatic"); break;
				case StartupType.ST_MANUAL: comboStartupType.SelectedIndex = comboStartupType.Items.IndexOf("Manual"); break;
				case StartupType.ST_DISABLED: comboStartupType.SelectedIndex = comboStartupType.Items.IndexOf("Disabled"); break;
			}

			editLauncherID.Text = _metaConfig.sLauncherID;
			
			LoadShortFriendlyName(_metaConfig);
			LoadLongFriendlyName(_metaConfig);
		}
		
		/// <summary>
		/// The handlers are attached after LoadMetaConfig, so filling the fields on load does not
		/// mark the configuration as changed.
		/// </summary>
		private void ConfiguratorContainer_Load(object sender, EventArgs e)
		{
			LoadMetaConfig();
			
			editLauncherID.TextChanged += new EventHandler(editLauncherID_TextChanged);
			comboStartupType.SelectedIndexChanged += new EventHandler(comboStartupType_SelectedIndexChanged);
		}
		
		private void comboStartupType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ConfigChanged(true);
		}
		
		private void buttonRevisions_Click(object sender, EventArgs e)
		{
			RevisionDialog form = new RevisionDialog();
			RevisionInfo[] revisions;
			
			try
			{
				// A TRANSIENT failure triggers one reconnect and retry; any other failure, or a
				// second failure, shows the message box and abandons the dialog.
				try
				{
					revisions = _configuration.EnumerateRevisions(Int32.MaxValue);	
				}
				catch (omg.org.CORBA.TRANSIENT)
				{
					ReconnectConfiguration();
					revisions = _configuration.EnumerateRevisions(Int32.MaxValue);	
				}
			}
			catch (Exception ex)
			{
				Utils.Log(ex);
				MessageBox.Show("Can't load revisions list. Try again later", "Config service error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			form.AddRevisions(revisions);
			form.AddTags(_configuration.EnumerateTags(Int32.MaxValue));
			
			if (form.ShowDialog() == DialogResult.OK)
			{
				_currentRevision = form.Revision;
				
				BlobIterator docBlob;
				_configuration.GetConfigDocumentByRevision(_currentRevision, out docBlob);
				_configurator.LoadConfiguration(BlobIteratorClient.ToStream(docBlob));
				
				_metaConfig = _configuration.GetMetaConfigByRevision(_currentRevision);
				LoadMetaConfig();
				// Choosing the revision at the end of the returned list counts as unchanged; any
				// other choice leaves Save enabled so it can be stored as a new revision.
				ConfigChanged(_currentRevision.nRevision!=revisions[revisions.Length-1].nRevision);
			}
		}
		
		private void buttonReset_Click(object sender, EventArgs e)
		{
			_configurator.ResetConfiguration();
		}
		
		/// <summary>
		/// This edits _metaConfig in place from the UI and the configurator's output. Licensed
		/// features are copied in the dictionary's enumeration order. If no startup item is
		/// selected, eStartupType keeps its value.
		/// </summary>
		private void UpdateMetaConfig(string[] dependencies, Dictionary<string,int> licensedFeatures)
		{
			if (dependencies!=null)
			{
				// Null keeps the stored dependencies. Otherwise the whole array is replaced.
				_metaConfig.theDependencies = new NameComponent[dependencies.Length][];
				for (uint i = 0; i<dependencies.Length; ++i)
				{
					_metaConfig.theDependencies[i] = CorbaHelpers.GetServiceName(CorbaHelpers.StringToCosName(dependencies[i]));
				}
			}

			_metaConfig.sLauncherID = editLauncherID.Text;

			if (licensedFeatures!=null)
			{
				_metaConfig.licensedFeatures = new SLicensedFeature[licensedFeatures.Count];
				int i=0;
				foreach (KeyValuePair<string, int> pair in licensedFeatures)
				{
					_metaConfig.licensedFeatures[i++] = new SLicensedFeature(pair.Key, pair.Value);
				}
			}
			
			if (comboStartupType.SelectedIndex == comboStartupType.Items.IndexOf("Automatic")) _metaConfig.eStartupType = StartupType.ST_AUTOMATIC;
			else if (comboStartupType.SelectedIndex == comboStartupType.Items.IndexOf("Manual")) _metaConfig.eStartupType = StartupType.ST_MANUAL;
			else if (comboStartupType.SelectedIndex == comboStartupType.Items.IndexOf("Disabled")) _metaConfig.eStartupType = StartupType.ST_DISABLED;

			_metaConfig.name.ShortForm = ShortFormat;
			_metaConfig.name.LongForm = LongFormat;
		}
		
		/// <summary>
		/// Both friendly-name formats must be set; an empty one would store an empty name form.
		/// </summary>
		private bool IsValid()
		{
			return (LongFormat != string.Empty) && (ShortFormat != string.Empty);
		}
		
		/// <summary>
		/// This validates first, then serializes the configurator into memory and folds its
		/// dependencies and features into _metaConfig. It sends the document, the meta config and
		/// the relative offer names in one call. Every failure path leaves Save enabled, so the
		/// user can retry.
		/// </summary>
		private void buttonSave_Click(object sender, EventArgs e)
		{
			if (!_configurator.IsValid || !IsValid())
			{
				MessageBox.Show(ParentForm, "Невозможно сохранить конфигурацию", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			MemoryStream memoryXmlStream = new MemoryStream();
			string[] dependencies;
			OfferBase[] names;
			Dictionary<string, int> licensedFeatures;
			try
			{
				_configurator.SaveConfiguration(memoryXmlStream, out dependencies, out names, out licensedFeatures);
				UpdateMetaConfig(dependencies, licensedFeatures);
			}
			catch (Exception ex)
			{
				Utils.Log(ex);
				memoryXmlStream.Close();
				MessageBox.Show("An internal error in configurator has occured while saving configuration. \nPlease see log for details.", "Could not save configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			memoryXmlStream.Close();
			
			// MemoryStream.ToArray still returns the written bytes after Close.
			byte[] documentBytes = memoryXmlStream.ToArray();
			BlobIteratorImpl blob = new BlobIteratorImpl(_manager.ConfigContainer, documentBytes, "text/xml", "utf-8");
			
			OfferInfo[] relativeNames = null;
			// relativeNames stays null when the configurator returns no offer names.
			if (names != null)
				relativeNames = _manager.GetRelativeNames(_objectName.ToString(), names);
			
			try
			{
				try
				{
					_configuration.PutConfigDocument(blob, _metaConfig, relativeNames, ref _currentRevision);
				}
				catch (omg.org.CORBA.TRANSIENT)
				{
					ReconnectConfiguration();
					_configuration.PutConfigDocument(blob, _metaConfig, relativeNames, ref _currentRevision);
				}
			}
			catch (RevisionExpiredUpdateNeeded ex)
			{
				Utils.Log(ex);
				MessageBox.Show("The configuration cannot be saved because it has changed on the server.\nYou have to update, redo your modifications and try to save it again.\nSorry for inconvenience.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				blob.Dispose();
				ConfigChanged(true);
				return;
			}
			catch (Exception ex)
			{
				Utils.Log(ex);
				MessageBox.Show("Could not save object configuration due to a runtime error.\nPlease see log for details", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				blob.Dispose();
				ConfigChanged(true);
				return;
			}
			
			ConfigChanged(false);
		}

		private void editLauncherID_TextChanged(object sender, EventArgs e)
		{
			ConfigChanged(true);
		}

		private omg.org.CORBA.Any ConvertToAny(object value)
		{
			omg.org.CORBA.TypeCode tc;
			Type type = value.GetType();
			if (type.Equals(typeof(string)))
			{
				tc = OrbServices.GetSingleton().create_string_tc(0);
			}
			else
			{
				tc = OrbServices.GetSingleton().create_tc_for_type(type);
			}
			return new omg.org.CORBA.Any(value, tc);
		}

		/// <summary>
		/// The current short name is formatted into the formatter first, so the long-format dialog
		/// can use it in its preview.
		/// </summary>
		private void buttonEditLong_Click(object sender, EventArgs e)
		{
			_fnameFormatter.ShortFriendlyName = string.Empty;
			if (ShortFormat!=string.Empty)
			{
				_fnameFormatter.ShortFriendlyName = _fnameFormatter.Format(ShortFormat);
			}
			FriendlyNameDialog form = new FriendlyNameDialog(LongFormat, _fnameFormatter);
			form.DefaultFormat = _fnameFormatter.GetDefault(false);
			if (form.ShowDialog(this)==DialogResult.OK)
			{
				LongFormat = form.Format;
				ConfigChanged(true);
			}
		}

		private void buttonEditShort_Click(object sender, EventArgs e)
		{
			// While the short format is edited, the formatter's short name is held at this fixed
			// text, as in GetShortFriendlyName.
			_fnameFormatter.ShortFriendlyName = "[can't use]";
			FriendlyNameDialog form = new FriendlyNameDialog(ShortFormat, _fnameFormatter);
			form.DefaultFormat = _fnameFormatter.GetDefault(true);
			if (form.ShowDialog(this)==DialogResult.OK)
			{
				ShortFormat = form.Format;
				ConfigChanged(true);
			}
		}

		#region Component Designer generated code
		private Label labelName;
		private Button buttonReset;
		private Button buttonRevisions;
		private Button buttonSave;
		private TableLayoutPanel tableLayoutPanel1;
		private TabControl tabControl;
		private TabPage tabConfigPage;
		private TabPage tabGeneralPage;
		private Label label1;
		private ComboBox comboStartupType;
		private TextBox editLauncherID;
		private Label label2;
		private Button buttonEditLong;
		private TextBox tbFriendlyNameLong;
		private Label label4;
		private ErrorProvider errorProvider;
		private Button buttonEditShort;
		private TextBox tbFriendlyNameShort;
		private Label label3;
			
		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the ErrorProvider created in InitializeComponent.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This builds the layout and wires the button and Load handlers. The startup combo's item
		/// texts must match the strings used in LoadMetaConfig and UpdateMetaConfig.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonReset = new System.Windows.Forms.Button();
			this.buttonRevisions = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.buttonSave = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabConfigPage = new System.Windows.Forms.TabPage();
			this.tabGeneralPage = new System.Windows.Forms.TabPage();
			this.buttonEditShort = new System.Windows.Forms.Button();
			this.tbFriendlyNameShort = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonEditLong = new System.Windows.Forms.Button();
			this.tbFriendlyNameLong = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.editLauncherID = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboStartupType = new System.Windows.Forms.ComboBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabGeneralPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonReset
			// 
			this.buttonReset.Location = new System.Drawing.Point(3, 3);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(75, 23);
			this.buttonReset.TabIndex = 1;
			this.buttonReset.Text = "Reset";
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// buttonRevisions
			// 
			this.buttonRevisions.Location = new System.Drawing.Point(84, 3);
			this.buttonRevisions.Name = "buttonRevisions";
			this.buttonRevisions.Size = new System.Drawing.Size(75, 23);
			this.buttonRevisions.TabIndex = 2;
			this.buttonRevisions.Text = "Revisions";
			this.buttonRevisions.UseVisualStyleBackColor = true;
			this.buttonRevisions.Click += new System.EventHandler(this.buttonRevisions_Click);
			// 
			// labelName
			// 
			this.labelName.AutoSize = true;
			this.labelName.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelName.Location = new System.Drawing.Point(0, 0);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(136, 25);
			this.labelName.TabIndex = 3;
			this.labelName.Text = "Object.Name";
			// 
			// buttonSave
			// 
			this.buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.buttonSave.Location = new System.Drawing.Point(367, 3);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 0;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.buttonReset, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonSave, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonRevisions, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 350);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(445, 29);
			this.tableLayoutPanel1.TabIndex = 7;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabConfigPage);
			this.tabControl.Controls.Add(this.tabGeneralPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 25);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(445, 325);
			this.tabControl.TabIndex = 8;
			// 
			// tabConfigPage
			// 
			this.tabConfigPage.AutoScroll = true;
			this.tabConfigPage.Location = new System.Drawing.Point(4, 22);
			this.tabConfigPage.Name = "tabConfigPage";
			this.tabConfigPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabConfigPage.Size = new System.Drawing.Size(437, 299);
			this.tabConfigPage.TabIndex = 0;
			this.tabConfigPage.Text = "Configuration";
			this.tabConfigPage.UseVisualStyleBackColor = true;
			// 
			// tabGeneralPage
			// 
			this.tabGeneralPage.AutoScroll = true;
			this.tabGeneralPage.Controls.Add(this.buttonEditShort);
			this.tabGeneralPage.Controls.Add(this.tbFriendlyNameShort);
			this.tabGeneralPage.Controls.Add(this.label3);
			this.tabGeneralPage.Controls.Add(this.buttonEditLong);
			this.tabGeneralPage.Controls.Add(this.tbFriendlyNameLong);
			this.tabGeneralPage.Controls.Add(this.label4);
			this.tabGeneralPage.Controls.Add(this.editLauncherID);
			this.tabGeneralPage.Controls.Add(this.label2);
			this.tabGeneralPage.Controls.Add(this.label1);
			this.tabGeneralPage.Controls.Add(this.comboStartupType);
			this.tabGeneralPage.Location = new System.Drawing.Point(4, 22);
			this.tabGeneralPage.Name = "tabGeneralPage";
			this.tabGeneralPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabGeneralPage.Size = new System.Drawing.Size(437, 299);
			this.tabGeneralPage.TabIndex = 1;
			this.tabGeneralPage.Text = "General";
			this.tabGeneralPage.UseVisualStyleBackColor = true;
			// 
			// buttonEditShort
			// 
			this.buttonEditShort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEditShort.Location = new System.Drawing.Point(405, 62);
			this.buttonEditShort.Name = "buttonEditShort";
			this.buttonEditShort.Size = new System.Drawing.Size(24, 20);
			this.buttonEditShort.TabIndex = 3;
			this.buttonEditShort.Text = "...";
			this.buttonEditShort.UseVisualStyleBackColor = true;
			this.buttonEditShort.Click += new System.EventHandler(this.buttonEditShort_Click);
			// 
			// tbFriendlyNameShort
			// 
			this.tbFriendlyNameShort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbFriendlyNameShort.Location = new System.Drawing.Point(121, 62);
			this.tbFriendlyNameShort.Name = "tbFriendlyNameShort";
			this.tbFriendlyNameShort.ReadOnly = true;
			this.tbFriendlyNameShort.Size = new System.Drawing.Size(280, 20);
			this.tbFriendlyNameShort.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 13);
			this.label3.TabIndex = 13;
			this.label3.Text = "Short friendly name:";
			// 
			// buttonEditLong
			// 
			this.buttonEditLong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEditLong.Location = new System.Drawing.Point(405, 88);
			this.buttonEditLong.Name = "buttonEditLong";
			this.buttonEditLong.Size = new System.Drawing.Size(24, 20);
			this.buttonEditLong.TabIndex = 5;
			this.buttonEditLong.Text = "...";
			this.buttonEditLong.UseVisualStyleBackColor = true;
			this.buttonEditLong.Click += new System.EventHandler(this.buttonEditLong_Click);
			// 
			// tbFriendlyNameLong
			// 
			this.tbFriendlyNameLong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tbFriendlyNameLong.Location = new System.Drawing.Point(121, 88);
			this.tbFriendlyNameLong.Name = "tbFriendlyNameLong";
			this.tbFriendlyNameLong.ReadOnly = true;
			this.tbFriendlyNameLong.Size = new System.Drawing.Size(280, 20);
			this.tbFriendlyNameLong.TabIndex = 4;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 91);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(99, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Long friendly name:";
			// 
			// editLauncherID
			// 
			this.editLauncherID.Location = new System.Drawing.Point(121, 36);
			this.editLauncherID.Name = "editLauncherID";
			this.editLauncherID.Size = new System.Drawing.Size(121, 20);
			this.editLauncherID.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(69, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Launcher ID:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Startup Type:";
			// 
			// comboStartupType
			// 
			this.comboStartupType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboStartupType.FormattingEnabled = true;
			this.comboStartupType.Items.AddRange(new object[] {
            "Automatic",
            "Manual",
            "Disabled"});
			this.comboStartupType.Location = new System.Drawing.Point(121, 9);
			this.comboStartupType.Name = "comboStartupType";
			this.comboStartupType.Size = new System.Drawing.Size(121, 21);
			this.comboStartupType.TabIndex = 0;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// ConfiguratorContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.labelName);
			this.Name = "ConfiguratorContainer";
			this.Size = new System.Drawing.Size(445, 379);
			this.Load += new System.EventHandler(this.ConfiguratorContainer_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabGeneralPage.ResumeLayout(false);
			this.tabGeneralPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
