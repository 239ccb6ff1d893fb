using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ConfiguratorInterface;
using garvito.ngp.Common;

namespace MMSTORAGE_CONFIGURATOR
{
    /// <summary>
    /// Settings panel of a multimedia storage: the storage limits and its event channel, its volumes, and the sources
    /// it records, one row per source with the context (archive) it records into. Backups, meta parameters,
    /// replications, object-storage volumes and the storage type are kept as loaded. Saving publishes the storage
    /// offer and one StorageSource offer per source whose media source exists (Configuration.FillOffers).
    /// </summary>
    public class StorageConfigurator : BasicBSConfigurator<Configuration>
    {
        private readonly string _uid;
        private readonly IManager _manager;
        private readonly RelativeNamesConverter _cvt;
        private Configuration _loaded = new Configuration();
        private readonly DataTable _mediaSources = new DataTable();

        private TabControl tabControl;
        private NumericUpDown spaceLimit;
        private NumericUpDown depthRestriction;
        private NumericUpDown flushTimeout;
        private ServiceSelectBox eventChannel;
        private DataGridView volumesGrid;
        private DataGridView sourcesGrid;
        private DataGridViewComboBoxColumn sourceColumn;

        public StorageConfigurator(string uid, IManager mgr)
            : base(mgr)
        {
            _uid = uid;
            _manager = mgr;
            _cvt = new RelativeNamesConverter(uid);
            _mediaSources.Columns.Add("Name", typeof(string));
            _mediaSources.Columns.Add("Value", typeof(string));
            _mediaSources.PrimaryKey = new DataColumn[] { _mediaSources.Columns["Value"] };
            foreach (IObjectInfo source in mgr.FindObjects("MediaSource", ""))
                _mediaSources.Rows.Add(source.name, _cvt.Unqualify(source.uid));
            InitializeComponent();
            eventChannel.InitNameConverter(uid);
            eventChannel.Services = mgr.FindObjects("EventConsumer", "expandable or 'IDL:garvito.ru/MMSS/Storage/DiscardedSamplesEvent:1.0' in event_types");
        }

        protected override void ConfigToWindow(Configuration configuration)
        {
            _loaded = configuration;
            StorageSettings storage = configuration.Storage;
            spaceLimit.Value = Math.Min(Math.Max(storage.FreeSpaceLimit, 0), 99);
            depthRestriction.Value = storage.DepthRestriction;
            flushTimeout.Value = storage.FlushTimeout;
            eventChannel.SelectedServiceId = storage.OutputEventChannel;
            volumesGrid.Rows.Clear();
            foreach (VolumeSettings volume in storage.Volumes.Data)
                volumesGrid.Rows.Add(volume.Path, volume.Size);
            sourcesGrid.Rows.Clear();
            foreach (ContextSettings context in storage.Contexts.Data)
            {
                foreach (SourceSettings source in context.Sources.Data)
                {
                    // A source whose object is gone is still listed, under its own name.
                    if (_mediaSources.Rows.Find(source.Name) == null)
                        _mediaSources.Rows.Add(source.Name, source.Name);
                    int row = sourcesGrid.Rows.Add(context.Name, source.Name, source.Fps, source.PreRecording, source.AutoConnect != 0, source.Depth);
                    sourcesGrid.Rows[row].Tag = source;
                }
            }
        }

        protected override Configuration WindowToConfig(IList<string> dependencies, IList<OfferBase> offers, Dictionary<string, int> licensedFeatures)
        {
            Configuration configuration = new Configuration();
            StorageSettings storage = configuration.Storage;
            storage.FreeSpaceLimit = (int)spaceLimit.Value;
            storage.DepthRestriction = (UInt64)depthRestriction.Value;
            storage.FlushTimeout = (UInt64)flushTimeout.Value;
            storage.OutputEventChannel = eventChannel.SelectedServiceId;
            storage.StorageType = _loaded.Storage.StorageType;
            storage.ObjectVolumes = _loaded.Storage.ObjectVolumes;
            storage.Replications = _loaded.Storage.Replications;

            List<VolumeSettings> volumes = new List<VolumeSettings>();
            foreach (DataGridViewRow row in volumesGrid.Rows)
            {
                if (!row.IsNewRow && !string.IsNullOrEmpty(row.Cells[0].Value as string))
                    volumes.Add(new VolumeSettings { Path = (string)row.Cells[0].Value, Size = Convert.ToUInt64(row.Cells[1].Value) });
            }
            storage.Volumes.Data = volumes.ToArray();

            // Contexts keep their id, backups and meta parameters; their sources are the rows that name them.
            List<ContextSettings> contexts = new List<ContextSettings>();
            Dictionary<string, List<SourceSettings>> sources = new Dictionary<string, List<SourceSettings>>();
            foreach (ContextSettings loaded in _loaded.Storage.Contexts.Data)
                AddContext(contexts, sources, loaded.Name, loaded);
            foreach (DataGridViewRow row in sourcesGrid.Rows)
            {
                string name = row.Cells[1].Value as string;
                if (row.IsNewRow || string.IsNullOrEmpty(name))
                    continue;
                string contextName = row.Cells[0].Value as string ?? name;
                if (!sources.ContainsKey(contextName))
                    AddContext(contexts, sources, contextName, null);
                SourceSettings old = row.Tag as SourceSettings;
                sources[contextName].Add(new SourceSettings
                {
                    Name = name,
                    // A source keeps its id while it records the same object; a new one takes the id of its name.
                    ID = old != null && old.Name == name ? old.ID : SourceSettings.GetHash(name),
                    Fps = Convert.ToSingle(row.Cells[2].Value),
                    PreRecording = Convert.ToUInt32(row.Cells[3].Value),
                    AutoConnect = true.Equals(row.Cells[4].Value) ? 1 : 0,
                    Depth = Convert.ToUInt64(row.Cells[5].Value)
                });
            }
            foreach (ContextSettings context in contexts)
                context.Sources.Data = sources[context.Name].ToArray();
            storage.Contexts.Data = contexts.ToArray();

            configuration.FillOffers(offers, dependencies, _uid, _manager, string.Empty);
            return configuration;
        }

        private static void AddContext(List<ContextSettings> contexts, Dictionary<string, List<SourceSettings>> sources, string name, ContextSettings loaded)
        {
            ContextSettings context = new ContextSettings { Name = name, ID = loaded != null ? loaded.ID : ContextSettings.GetHash(name) };
            if (loaded != null)
            {
                context.Backups = loaded.Backups;
                context.MetaParameters = loaded.MetaParameters;
            }
            contexts.Add(context);
            sources[name] = new List<SourceSettings>();
        }

        private void OnChanged(object sender, EventArgs e)
        {
            RaiseConfigChanged(true);
        }

        private void InitializeComponent()
        {
            tabControl = new TabControl { Name = "tabControl", Dock = DockStyle.Fill };
            TabPage storagePage = new TabPage("Storage");
            TabPage volumesPage = new TabPage("Volumes");
            TabPage sourcesPage = new TabPage("Sources");
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill };
            spaceLimit = new NumericUpDown { Name = "spaceLimit", Maximum = 99 };
            depthRestriction = new NumericUpDown { Name = "depthRestriction", Maximum = UInt64.MaxValue, Width = 120 };
            flushTimeout = new NumericUpDown { Name = "flushTimeout", Maximum = UInt64.MaxValue, Width = 120 };
            eventChannel = new ServiceSelectBox { Name = "eventChannel", AllowEmpty = true, DefaultUID = "-", Width = 250 };
            spaceLimit.ValueChanged += OnChanged;
            depthRestriction.ValueChanged += OnChanged;
            flushTimeout.ValueChanged += OnChanged;
            eventChannel.SelectedIndexChanged += OnChanged;
            AddRow(table, "Free space limit, %:", spaceLimit);
            AddRow(table, "Depth restriction:", depthRestriction);
            AddRow(table, "Flush timeout:", flushTimeout);
            AddRow(table, "Event channel:", eventChannel);
            storagePage.Controls.Add(table);

            volumesGrid = NewGrid("volumesGrid");
            volumesGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "path", HeaderText = "Path", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            volumesGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "size", HeaderText = "Size, bytes", ValueType = typeof(UInt64) });
            volumesPage.Controls.Add(volumesGrid);

            sourcesGrid = NewGrid("sourcesGrid");
            sourceColumn = new DataGridViewComboBoxColumn { Name = "source", HeaderText = "Source", DataSource = _mediaSources, DisplayMember = "Name", ValueMember = "Value", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
            sourcesGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "context", HeaderText = "Context" });
            sourcesGrid.Columns.Add(sourceColumn);
            sourcesGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "fps", HeaderText = "FPS", ValueType = typeof(float) });
            sourcesGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "prerecording", HeaderText = "Pre-recording", ValueType = typeof(uint) });
            sourcesGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "autoConnect", HeaderText = "Auto connect" });
            sourcesGrid.Columns.Add(new DataGridViewTextBoxColumn { Name = "depth", HeaderText = "Depth restriction", ValueType = typeof(UInt64) });
            sourcesPage.Controls.Add(sourcesGrid);

            tabControl.TabPages.Add(storagePage);
            tabControl.TabPages.Add(volumesPage);
            tabControl.TabPages.Add(sourcesPage);
            Controls.Add(tabControl);
            Name = "StorageConfigurator";
        }

        private DataGridView NewGrid(string name)
        {
            DataGridView grid = new DataGridView { Name = name, Dock = DockStyle.Fill, RowHeadersVisible = false };
            grid.CellValueChanged += (sender, e) => OnChanged(sender, e);
            grid.RowsRemoved += (sender, e) => OnChanged(sender, e);
            return grid;
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }
    }
}
