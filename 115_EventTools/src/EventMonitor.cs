/*
 * Shows events arriving from a notification channel, with one tab per event type holding a
 * read-only grid of received events and a property grid below for the selected event. SetChannel
 * starts a consumer once and starts the refresh timer. Each received batch first expands the
 * shared event set; when that reports new types, DoUpdate adds their tabs on the control's thread.
 * Each event is then put into the set through Invoke, and the grids, which are bound to the set's
 * tables, show it as a row. Selection changes, entering a tab and every timer tick refresh the
 * property grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using CommonNotification;
using omg.org.CORBA;
using omg.org.CosNotification;
using garvito.ngp.Application;
using TypeCode = omg.org.CORBA.TypeCode;

namespace EventTools
{
    public partial class EventMonitor : UserControl
    {
        /// <summary>
        /// Lets one event be handed to Invoke so PutEvent runs on the control's thread.
        /// </summary>
        private delegate void PutEventDelegate(object theEvent);

        /// <summary>
        /// Starts with no types; Expand adds tables as events of new types arrive.
        /// </summary>
        private EventSet theEventSet = new EventSet(new TypeCode[0]);

        private object _lock = new object();

        /// <summary>
        /// Keyed by type code id, so each type gets exactly one tab, and tabs are never removed.
        /// </summary>
        private Dictionary<string, TabPage> pages = new Dictionary<string, TabPage>();

        /// <summary>
        /// Stays null until SetChannel; disposed together with this control.
        /// </summary>
        private ActiveConsumer consumer;
 
        public EventMonitor()
        {
            InitializeComponent();

            Disposed += new EventHandler(
                delegate(object sender, EventArgs e)
                {
                    if (consumer != null) consumer.Dispose();
                }
            );
        }

        public void SetChannel(garvito.ngp.Application.IContainer cont, string channelName, TypeCode[] typeCodes)
        {
            // Only the first call connects; later calls return without changing the channel.
            if (consumer != null) return;

          

           consumer = new ActiveConsumer();
          consumer.Receive += new ReceiveDelegate(consumer_Receive);
            consumer.Run(cont, channelName);
            
            

            // The timer ticks every 200 ms and re-reads the selected row into the property grid.
            timer1.Enabled = true;
            timer1.Start();
        }


        private void consumer_Receive(object sender, object[] events)
        {
            // Built lazily on the first event and reused for the rest of the batch.
            PutEventDelegate proc = null;
              // first expand the event, so we'll have all the corresponding tables
                if (theEventSet.Expand(events)) Invoke(new UpdateDelegate(DoUpdate));
 
             foreach (object theEvent in events)
                {
                    if (proc == null) proc = delegate(object theEvent2)
                    {
                        theEventSet.PutEvent(theEvent2);
                    };
                    // Invoke waits until PutEvent has run, so events enter the set one at a time
                    // and in batch order, after any new tabs from DoUpdate exist.
                    Invoke(proc, new object[] { theEvent });
                }
         
            
        }


        // must be called in main thread
        public delegate void UpdateDelegate();
        /// <summary>
        /// Adds a tab and grid for each type code not yet in pages; existing tabs are left as they
        /// are.
        /// </summary>
        private void DoUpdate()
        {
            lock (_lock)
            {
                SuspendLayout();
                foreach (TypeCode tc in theEventSet.GetTypeCodes())
                {
                    string eid = tc.id();
                    if (!pages.ContainsKey(eid))
                    {
                        DataTable table = theEventSet.GetTable(tc);
                        TabPage page = new TabPage(table.TableName);
                        // The type code in Tag is what UpdateCurrentEvent passes to DescribeEvent.
                        page.Tag = tc;
                        DataGridView grid = new DataGridView();
                        page.Controls.Add(grid);
                        grid.Dock = DockStyle.Fill;
                        grid.ReadOnly = true;
                        grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                        grid.MultiSelect = false;
                        grid.DataSource = theEventSet;
                        // The grid binds through the event set with the table name as member, so
                        // rows appear as PutEvent fills that table.
                        grid.DataMember = table.TableName;
                        grid.AllowUserToAddRows = false;
                        grid.AllowUserToDeleteRows = false;

                        grid.ColumnAdded += new DataGridViewColumnEventHandler(
                            grid_ColumnAdded);
                        grid.SelectionChanged += new EventHandler(
                            grid_SelectionChanged);
                        grid.RowsAdded += new DataGridViewRowsAddedEventHandler(
                            grid_RowsAdded);
                        page.Enter += new EventHandler(
                              page_Enter);
                        eventSetTabs.TabPages.Add(page);
                        pages.Add(eid, page);
                    }
                }
                ResumeLayout();
            }
        }

        /// <summary>
        /// Makes the selection follow new rows: grid.Tag remembers the last added row, and if its
        /// second cell is selected, that cell in the new row is selected instead. For example, with
        /// row 4 selected and row 5 added, the selection moves to row 5.
        /// </summary>
        private void grid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            if (grid.Tag != null && ((DataGridViewRow)grid.Tag).Cells[1].Selected)
            {
                grid.Rows[e.RowIndex].Cells[1].Selected = true;
            }
            grid.Tag = grid.Rows[e.RowIndex];
        }

        private void page_Enter(object sender, EventArgs e)
        {
            UpdateCurrentEvent();
        }

        /// <summary>
        /// Columns whose names start with "?" hold the raw event object, such as "?EVENT?", which
        /// UpdateCurrentEvent reads.
        /// </summary>
        private void grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            // this is the event record -- make it invisible
            if (e.Column.Name.StartsWith("?"))
            {
                e.Column.Visible = false;
            }
        }

        /// <summary>
        /// Reads the raw event from the selected row of the active tab's grid, which DoUpdate adds
        /// as the page's first control. With no selected row or a DBNull event the property grid is
        /// cleared.
        /// </summary>
        private void UpdateCurrentEvent()
        {
            if (eventSetTabs.SelectedTab == null) return;

            DataGridView grid = (DataGridView)eventSetTabs.SelectedTab.Controls[0];
            if (grid.SelectedRows.Count == 0)
            {
                currentEvent.SelectedObject = null;
                currentEvent.Tag = null;
                return;
            }
            object eventInRow = grid.SelectedRows[0].Cells["?EVENT?"].Value;
            if (eventInRow is DBNull)
            {
                currentEvent.SelectedObject = null;
                currentEvent.Tag = null;
                return;
            }

            // avoid blinking by detecting if we really changed the event object
            if (currentEvent.Tag != eventInRow)
            {
                // The tab's type code lets DescribeEvent wrap the raw object for display.
                currentEvent.SelectedObject = 
                    DescribedEvent.DescribeEvent((TypeCode)eventSetTabs.SelectedTab.Tag, eventInRow);
                currentEvent.Tag = eventInRow;
            }

        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            UpdateCurrentEvent();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateCurrentEvent();
        }

    }
}
