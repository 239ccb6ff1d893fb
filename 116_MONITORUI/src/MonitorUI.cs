using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using ConfiguratorInterface;
using garvito.ngp.mmss.Monitor;

namespace MONITOR_UI
{
    /// <summary>
    /// The monitor window: a grid of rows by cols cells, each sink of the user's settings showing one of the monitor's
    /// video sources through the media engine. Where the window stands is the layout's (MonitorLayoutConfig, in
    /// percent of the working area); the grid and what each cell shows are the user's (MonitorUserConfig), chosen
    /// from the cell's menu.
    /// </summary>
    public class MonitorUI : IUserObject
    {
        static XmlSerializer xml = new XmlSerializer(typeof(MonitorConfig));
        static XmlSerializer xmlLayout = new XmlSerializer(typeof(MonitorLayoutConfig));
        static XmlSerializer xmlUser = new XmlSerializer(typeof(MonitorUserConfig));

        IManager manager;
        string monitorName;
        MonitorConfig configuration;
        MonitorLayoutConfig layoutConfiguration = new MonitorLayoutConfig();
        MonitorUserConfig userConfiguration = new MonitorUserConfig();
        Form theMonitorForm;
        MonitorContainer container;

        public MonitorUI(IManager mgr, Stream stream, string uid)
        {
            manager = mgr;
            monitorName = mgr.GetFriendlyName(uid, true);
            configuration = (MonitorConfig)xml.Deserialize(stream);
        }

        /// <summary>The monitor's video sources; none when its configuration names none.</summary>
        private string[] VideoSources
        {
            get { return configuration.sources != null && configuration.sources.video != null ? configuration.sources.video : new string[0]; }
        }

        /// <summary>Nothing stored yet (an empty or missing stream) gives the defaults.</summary>
        private static T Read<T>(XmlSerializer serializer, Stream stream) where T : new()
        {
            if (stream == null || stream.Length == 0)
                return new T();
            return (T)serializer.Deserialize(stream);
        }

        #region IUserObject Members

        public void Init(ILayout layout, Stream layoutConfig, Stream userConfig)
        {
            layoutConfiguration = Read<MonitorLayoutConfig>(xmlLayout, layoutConfig);
            userConfiguration = Read<MonitorUserConfig>(xmlUser, userConfig);
        }

        public void InitAdmin(ILayout layout, Stream layoutConfig)
        {
            layoutConfiguration = Read<MonitorLayoutConfig>(xmlLayout, layoutConfig);
            userConfiguration = new MonitorUserConfig();
        }

        public void ShowForm(Form parent)
        {
            // A window the user closed is made anew.
            if (theMonitorForm == null || theMonitorForm.IsDisposed)
            {
                theMonitorForm = new Form();
                theMonitorForm.Text = monitorName;
                theMonitorForm.ShowInTaskbar = false;
                theMonitorForm.StartPosition = FormStartPosition.Manual;
                theMonitorForm.BackColor = Color.Black;
                theMonitorForm.Resize += delegate { ArrangeCells(); };
            }
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            theMonitorForm.Bounds = new Rectangle(
                area.Left + (int)(area.Width * layoutConfiguration.x / 100), area.Top + (int)(area.Height * layoutConfiguration.y / 100),
                (int)(area.Width * layoutConfiguration.w / 100), (int)(area.Height * layoutConfiguration.h / 100));
            theMonitorForm.Show(parent);
            BuildCells();
        }

        public void HideForm()
        {
            if (theMonitorForm == null || !theMonitorForm.Visible)
                return;
            KeepBounds();
            CloseContainer();
            theMonitorForm.Hide();
        }

        public void SaveUserConfiguration(Stream userConfig)
        {
            xmlUser.Serialize(userConfig, userConfiguration);
        }

        public void SaveLayoutConfiguration(Stream layoutConfig)
        {
            if (theMonitorForm != null && theMonitorForm.Visible)
                KeepBounds();
            xmlLayout.Serialize(layoutConfig, layoutConfiguration);
        }

        public void Dispose()
        {
            HideForm();
            if (theMonitorForm != null)
            {
                theMonitorForm.Dispose();
                theMonitorForm = null;
            }
        }

        #endregion

        /// <summary>Where the window stands now, in percent of the working area.</summary>
        private void KeepBounds()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Rectangle bounds = theMonitorForm.Bounds;
            layoutConfiguration.x = 100d * (bounds.Left - area.Left) / area.Width;
            layoutConfiguration.y = 100d * (bounds.Top - area.Top) / area.Height;
            layoutConfiguration.w = 100d * bounds.Width / area.Width;
            layoutConfiguration.h = 100d * bounds.Height / area.Height;
        }

        private void CloseContainer()
        {
            if (container != null)
            {
                container.Dispose();
                container = null;
            }
        }

        /// <summary>
        /// One cell a sink (spanning span by span cells of the grid), one for each cell no sink covers; the engine's
        /// views are the cells of the grid, a sink shown in the view of its top left cell.
        /// </summary>
        private void BuildCells()
        {
            foreach (Control cell in theMonitorForm.Controls.Cast<Control>().ToArray())
                cell.Dispose();
            CloseContainer();
            int rows = userConfiguration.rows, cols = userConfiguration.cols;
            bool[,] covered = new bool[rows, cols];
            container = new MonitorContainer(theMonitorForm.Handle, rows * cols);
            foreach (SinkConfig sink in userConfiguration.sinks)
            {
                AddCell(sink.row, sink.col, sink.span, sink.source);
                for (int r = sink.row; r < sink.row + sink.span; r++)
                    for (int c = sink.col; c < sink.col + sink.span; c++)
                        covered[r, c] = true;
                container.ConnectLive(sink.row * cols + sink.col, sink.source);
            }
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    if (!covered[r, c])
                        AddCell(r, c, 1, null);
            ArrangeCells();
        }

        private void AddCell(int row, int col, int span, string source)
        {
            Label cell = new Label();
            cell.Tag = new Rectangle(col, row, span, span);
            cell.BorderStyle = BorderStyle.FixedSingle;
            cell.ForeColor = Color.White;
            cell.TextAlign = ContentAlignment.MiddleCenter;
            cell.Text = source == null ? "" : manager.GetFriendlyName(source, true);
            cell.ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem none = new ToolStripMenuItem("(none)", null, delegate { Show(row, col, null); });
            none.Checked = source == null;
            cell.ContextMenuStrip.Items.Add(none);
            foreach (string video in VideoSources)
            {
                string chosen = video;
                ToolStripMenuItem item = new ToolStripMenuItem(manager.GetFriendlyName(video, true), null, delegate { Show(row, col, chosen); });
                item.Checked = video == source;
                cell.ContextMenuStrip.Items.Add(item);
            }
            cell.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            for (int n = 1; n <= 4; n++)
            {
                int size = n;
                ToolStripMenuItem grid = new ToolStripMenuItem(n + "x" + n, null, delegate { SetGrid(size); });
                grid.Checked = userConfiguration.rows == n && userConfiguration.cols == n;
                cell.ContextMenuStrip.Items.Add(grid);
            }
            theMonitorForm.Controls.Add(cell);
        }

        private void ArrangeCells()
        {
            if (theMonitorForm == null)
                return;
            Size client = theMonitorForm.ClientSize;
            foreach (Control cell in theMonitorForm.Controls)
            {
                Rectangle place = (Rectangle)cell.Tag;
                cell.Bounds = new Rectangle(client.Width * place.X / userConfiguration.cols, client.Height * place.Y / userConfiguration.rows,
                    client.Width * place.Width / userConfiguration.cols, client.Height * place.Height / userConfiguration.rows);
            }
        }

        /// <summary>The cell at row, col shows the source (a sink of its own), or nothing when source is null.</summary>
        private void Show(int row, int col, string source)
        {
            List<SinkConfig> sinks = new List<SinkConfig>(userConfiguration.sinks);
            SinkConfig sink = sinks.Find(s => s.row == row && s.col == col);
            if (source == null)
                sinks.Remove(sink);
            else if (sink != null)
                sink.source = source;
            else
                sinks.Add(new SinkConfig { row = row, col = col, span = 1, source = source });
            userConfiguration.sinks = sinks.ToArray();
            BuildCells();
        }

        /// <summary>A size by size grid; sinks that no longer fit in it are dropped.</summary>
        private void SetGrid(int size)
        {
            userConfiguration.rows = userConfiguration.cols = size;
            userConfiguration.sinks = Array.FindAll(userConfiguration.sinks, s => s.row + s.span <= size && s.col + s.span <= size);
            BuildCells();
        }
    }
}
