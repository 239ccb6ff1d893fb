/*
 * Edits, sends, saves and loads events of a set of type codes, with one tab per type holding a
 * property grid over a described event. The type set comes from a types file through
 * loadTypesButton_Click and UpdateTypeList, which adds and removes tabs and enables the buttons
 * once any tab exists. The CurrentEvent property reads the event shown on the selected tab and,
 * when set, switches to the tab whose id matches the value's type code. SetChannel opens the sink
 * connection that Send uses, and that connection is disposed with the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using CommonNotification;
using garvito.ngp.Application;
using garvito.ngp.Common.Serialization;
using System.IO;
using omg.org.CORBA;
using System.Reflection;
using System.Windows.Forms.PropertyGridInternal;
using System.Xml.Serialization;
using TypeCode = omg.org.CORBA.TypeCode;


namespace EventTools
{
    public partial class EventUtil : UserControl
    {
        /// <summary>
        /// One shared ORB services instance maps between objects and type codes for every instance
        /// of this control.
        /// </summary>
        private static OrbServices orb = OrbServices.GetSingleton();
        private object _lock = new object();
        /// <summary>
        /// Keyed by type code id; the keys match the tabs present in eventTabs.
        /// </summary>
        private Dictionary<string, TabPage> pages = new Dictionary<string, TabPage>();
        private SinkConnection connection;

        private delegate void UpdateProc();
      
        public EventUtil()
        {
            InitializeComponent();

            Disposed += new EventHandler(
                delegate(object sender, EventArgs e)
                {
                    if (connection != null) connection.Dispose();
                }
            );
        }

        public void SetChannel(garvito.ngp.Application.IContainer cont, string channelName)
        {
            connection = new SinkConnection(cont, channelName);
        }

        /// <summary>
        /// Makes the tabs match tcs. Missing types get a tab with a fresh event, tabs whose types
        /// are absent are removed, and existing tabs keep their edited values. For example, tabs
        /// {A,B} with tcs {B,C} leave B as it is, add C and remove A.
        /// </summary>
        private void UpdateTypeList(TypeCode[] tcs, bool isExpandable)
        {
            List<string> newTypeIds = new List<string>();

            lock (_lock)
            {
                SuspendLayout();
                // Types are registered before CreateDescribedEvent is called for them below.
                DescribedEvent.RegisterTypes(tcs);
                foreach (TypeCode tc in tcs)
                {
                    newTypeIds.Add(tc.id());
                    orb.get_type_for_tc(tc);
                    if (!pages.ContainsKey(tc.id()))
                    {
                        // Tab text is the type name, while the key is the id, because names need
                        // not be unique.
                        TabPage page = new TabPage(tc.name());
                        page.Tag = tc;
                        PropertyGrid grid = new PropertyGrid();
                        grid.Dock = DockStyle.Fill;
                        grid.SelectedObject = DescribedEvent.CreateDescribedEvent(tc);
                        page.Controls.Add(grid);

                        eventTabs.TabPages.Add(page);
                        pages.Add(tc.id(), page);
                    }
                }

                // Ids are collected first and removed afterwards, since changing a Dictionary
                // while enumerating it throws.
                List<string> removeTypeIds = new List<string>();
                foreach (KeyValuePair<string, TabPage> pair in pages)
                {
                    if (!newTypeIds.Contains(pair.Key)) removeTypeIds.Add(pair.Key);
                }
                foreach (string s in removeTypeIds)
                {
                    eventTabs.TabPages.Remove(pages[s]);
                    pages.Remove(s);
                }

                // Every button except Load types needs a selected tab, so they are enabled only
                // while at least one tab exists.
                saveTypesButton.Enabled = saveObjectButton.Enabled = loadObjectButton.Enabled = clearButton.Enabled = sendButton.Enabled = pages.Count > 0;
                loadTypesButton.Enabled = isExpandable;
                ResumeLayout();
            }  
            
        }




        /// <summary>
        /// The getter unwraps the described event on the selected tab. The setter finds the tab
        /// whose id equals the value's type code, selects it and shows the value. If no tab
        /// matches, nothing happens.
        /// </summary>
        private object CurrentEvent
        {
            get
            {
                PropertyGrid g = (PropertyGrid)eventTabs.SelectedTab.Controls[0];
                IDescribedEvent e = (IDescribedEvent)g.SelectedObject;
                return e.Event;
            }
            set
            {
                TypeCode tc = orb.create_tc_for(value);
                foreach (KeyValuePair<string, TabPage> pair in pages)
                {
                    if (pair.Key == tc.id())
                    {
                        TabPage page = pair.Value;
                        eventTabs.SelectedTab = page;

                        PropertyGrid g = (PropertyGrid)page.Controls[0];
                        g.SelectedObject = DescribedEvent.DescribeEvent((TypeCode)page.Tag, value);
                        return;
                    }
                }
            }
        }


   
    
        private void saveObjectButton_Click(object sender, EventArgs e)
        {
            sfd.FileName = eventTabs.SelectedTab.Name;
            if (sfd.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            using (Stream stm = sfd.OpenFile())
            {
                ObjectSerializer.Serialize(CurrentEvent, stm);
            }
        }

        private void loadObjectButton_Click(object sender, EventArgs e)
        {
            if (ofd.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            using (Stream stm = ofd.OpenFile())
            {
                // Assigning through the setter may switch to a different tab, matching the loaded
                // object's type.
                CurrentEvent = ObjectSerializer.Deserialize(stm);
            }          
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            // Replaces the selected tab's event with a newly created one of the same type code.
            CurrentEvent = DescribedEvent.CreateDescribedEvent((TypeCode) eventTabs.SelectedTab.Tag).Event;
        }

        /// <summary>
        /// After sending, changes the first public field named "id" (any case) so the next send
        /// differs. An int goes up by one (7 becomes 8), a string gets a new GUID as 32 hex digits,
        /// and the notification Guid type gets a converted new GUID. Assigning CurrentEvent again
        /// refreshes the grid; other id types stay unchanged.
        /// </summary>
        private void sendButton_Click(object sender, EventArgs e)
        {
            connection.SendEvents(new object[] { CurrentEvent });
            object o = CurrentEvent;
            Type t = o.GetType();
            foreach (FieldInfo field in t.GetFields())
            {
                if (field.Name.ToLower() == "id")
                {
                    object id = field.GetValue(o);
                    if (id is int)
                    {
                        field.SetValue(o, 1 + (int)id);
                        CurrentEvent = o;
                        break;
                    }
                    else if (id is string )
                    {
                        field.SetValue(o, Guid.NewGuid().ToString("N"));
                        CurrentEvent = o;
                        break;
                    }
                    else if (id is garvito.ru.Notification.Guid)
                    {
                        field.SetValue(o, DTConverter.Undescribe(Guid.NewGuid()));
                        CurrentEvent = o;
                        break;
                    }
                    break;
                }
            }
        }

        private void saveTypesButton_Click(object sender, EventArgs e)
        {
            if (sfdt.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            using (Stream stm = sfdt.OpenFile())
            {
                // Filled in tab order; UpdateTypeList keeps pages and the tab count equal.
                TypeCode[] typecodes = new TypeCode[pages.Count];
                int i = 0;
                foreach (TabPage p in eventTabs.TabPages)
                {
                    typecodes[i] = (TypeCode)p.Tag;
                    i++;
                }
                TypeCodeContainer container = new TypeCodeContainer(typecodes);

                tc_serializer.Serialize(stm, container);
            }
        }
        /// <summary>
        /// Shared by save and load, so both use the same "types" root element.
        /// </summary>
        private static XmlSerializer tc_serializer = new XmlSerializer(typeof(TypeCodeContainer), new XmlRootAttribute("types"));
        private void loadTypesButton_Click(object sender, EventArgs e)
        {
            if (ofdt.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            using (Stream stm = ofdt.OpenFile())
            {
                TypeCodeContainer container = (TypeCodeContainer)tc_serializer.Deserialize(stm);
                TypeCode[] typecodes = container.TypeCodes;

                // Passing true keeps Load types enabled, so another types file can replace this
                // set.
                UpdateTypeList(typecodes, true);
            }
        }
    }
}
