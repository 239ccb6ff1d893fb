#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using garvito.ngp.Common;

#endregion



namespace ConfiguratorInterface
{
    #region Infrastructure classes


    /// <summary>
    /// Represents table of services as a data table
    /// </summary>
    public class ServiceTable : DataTable
    {
        /// <summary>
        /// Creates a new instance of table with 'ID', 'Name' and 'Object' columns
        /// </summary>
        public ServiceTable()
        {
            // Column order matters: callers add rows as { ID, Name, Object }, so the three columns
            // must stay in this order.
            BeginInit();
            // ID is the primary key, so FindService can use Rows.Find by UID. Two services with
            // the same UID, or a service whose UID is the empty string used by the blank row, fail
            // with a constraint error.
            PrimaryKey = new DataColumn[] { Columns.Add("ID", typeof (string)) };
            Columns.Add("Name", typeof (string));
            Columns.Add("Object", typeof (IObjectInfo));
            EndInit();
        }

        /// <summary>
        /// Initializes table rows from a collection of service objects
        /// </summary>
        /// <param name="objs">
        /// A collection of service objects
        /// </param>
        /// <param name="allowEmpty">
        /// Specifies if an empty service may appear in the list
        /// </param>
        /// <param name="exceptUID">
        /// Object UID that should be excluded from services list (if empty then do not exclude anything)
        /// </param>
        public void SetServices(IEnumerable<IObjectInfo> objs, bool allowEmpty, string exceptUID)
        {
            // Rows are loaded in bulk inside BeginLoadData/EndLoadData, so a duplicate key is only
            // reported when EndLoadData runs.
            BeginLoadData();
            Rows.Clear();
            if (allowEmpty)
            {
                // The blank row always sits at index 0. SelectedServiceId and SelectedService
                // depend on this when they treat index 0 as "nothing chosen" while AllowEmpty is
                // on.
                Rows.Add(new object[] { "", "", null });
            }
            foreach (IObjectInfo obj in objs)
            {
                // Exclusion is by prefix, not equality. For example, "grp/1" also hides
                // "grp/10/cam".
                if (exceptUID == "" || !obj.uid.StartsWith(exceptUID))
                {
                    Rows.Add(new object[] { obj.uid, obj.name, obj });
                }
            }
            EndLoadData();
        }

        /// <summary>
        /// Looks for a service by its object UID
        /// </summary>
        /// <param name="uid">
        /// Object UID to be looked for
        /// </param>
        /// <returns>
        /// Object info of a service or null of there's no such service in the table
        /// </returns>
        public IObjectInfo FindService(string uid)
        {
            DataRow row = Rows.Find(uid);
            // The blank placeholder row has an empty ID, and finding it is reported the same as
            // not finding anything.
            return row == null || row["ID"].Equals("") ? null : (IObjectInfo)row["Object"];
        }
    }

    #endregion



    #region Controls

    /// <summary>
    /// Represents service select combo box
    /// </summary>
    public class ServiceSelectBox : ComboBox
    {
        #region Fields

        /// <summary>
        /// AllowEmpty and ExceptUID are read only when Services is assigned, so set them first.
        /// </summary>
        private bool allowEmpty = false;
        private string exceptUID = "";
        private string defaultUID = "";
        private ServiceTable table = new ServiceTable();
        private RelativeNamesConverter cvt = null;

        #endregion



        #region Constructor

        /// <summary>
        /// Creates a new combo box
        /// </summary>
        public ServiceSelectBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DisplayMember = "Name";
            ValueMember = "Object";
        }

        #endregion



        #region Services Property

        /// <summary>
        /// Assigns a list of services to choose from
        /// </summary>
        [Browsable(false)]
        public IObjectInfo[] Services
        {
            set
            {
                // The current selection is saved as a UID before rebinding, because replacing the
                // data source loses it. It is restored afterwards only if that UID is still in the
                // new list.
                string uid = SelectedServiceId;
                table.SetServices(value, allowEmpty, exceptUID);
                // DataSource is cleared and then reassigned so the control rebinds to the refilled
                // table. The members are set before DataSource so the binding uses them.
                DataSource = null;
                DisplayMember = "Name";
                ValueMember = "Object";
                DataSource = table;
                SelectedServiceId = uid;
            }
        }

        #endregion



        #region Service Selection Properties (ID, UID, etc.)

        /// <summary>
        /// Specifies whether an empty service must appear in the list
        /// </summary>
        [DefaultValue(false)]
        public bool AllowEmpty
        {
            get
            {
                return allowEmpty;
            }
            set
            {
                allowEmpty = value;
            }
        }

        /// <summary>
        /// Excludes services with UID starting with this string from the list
        /// </summary>
        /// <remarks>
        /// Excluding by string comparison is not a beautiful solution of course
        /// It's targeted to exclude objects included in a running group from the list of another groups
        /// </remarks>
        [DefaultValue("")]
        public string ExceptUID
        {
            get
            {
                return exceptUID;
            }
            set
            {
                exceptUID = value;
            }
        }

        /// <summary>
        /// Specifies a UID that is a stand for empty selection
        /// </summary>
        [DefaultValue("")]
        public string DefaultUID
        {
            get
            {
                return defaultUID;
            }
            set
            {
                defaultUID = value;
            }
        }

        /// <summary>
        /// Initializes the control with a names converter
        /// </summary>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        public void InitNameConverter(RelativeNamesConverter cvt)
        {
            this.cvt = cvt;
        }

        /// <summary>
        /// Initializes the control with a names converter
        /// </summary>
        /// <param name="localObjectUid">
        /// Object name to initialize the converter from
        /// </param>
        public void InitNameConverter(string localObjectUid)
        {
            cvt = new RelativeNamesConverter(localObjectUid);
        }

        /// <summary>
        /// Gets/sets a UID of the selected service
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public string SelectedServiceId
        {
            get
            {
                // && binds tighter than ||. The blank row (index 0 with AllowEmpty) and "no
                // selection at all" both yield DefaultUID.
                if (allowEmpty && SelectedIndex == 0 && Items.Count > 0 || SelectedValue == null)
                {
                    return defaultUID;
                }
                else
                {
                    string str = ((IObjectInfo)SelectedValue).uid;
                    // The table holds qualified UIDs, and callers get them back in relative form
                    // when a converter is set.
                    return cvt != null ? cvt.Unqualify(str) : str;
                }
            }
            set
            {
                // The blank row exists only when AllowEmpty is on. Without it, DefaultUID is
                // looked up like any other UID.
                if (allowEmpty && value == defaultUID)
                {
                    SelectedIndex = 0;
                    return;
                }
                // A UID not present in the table leaves the current selection as it is.
                IObjectInfo obj = table.FindService(cvt != null ? cvt.Qualify(value) : value);
                if (obj != null)
                {
                    SelectedValue = obj;
                }
            }
        }

        /// <summary>
        /// Gets an object info of the selected service
        /// </summary>
        [Browsable(false)]
        public IObjectInfo SelectedService
        {
            get
            {
                // Unlike SelectedServiceId, this returns null rather than a default UID for the
                // blank row.
                if (allowEmpty && SelectedIndex == 0 && Items.Count > 0)
                {
                    return null;
                }
                else if (SelectedValue != null)
                {
                    return (IObjectInfo)SelectedValue;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents service select list
    /// </summary>
    public class ServiceSelectList : CheckedListBox
    {
        #region Fields and Properties

        private string exceptUID = "";

        /// <summary>
        /// Excludes services with UID starting with this string from the list
        /// </summary>
        /// <remarks>
        /// Excluding by string comparison is not a beautiful solution of course
        /// It's targeted to exclude objects included in a running group from the list of another groups
        /// </remarks>
        [DefaultValue("")]
        public string ExceptUID
        {
            get
            {
                return exceptUID;
            }
            set
            {
                exceptUID = value;
            }
        }

        #endregion



        #region Services property

        RelativeNamesConverter cvt = null;
        /// <summary>
        /// svcs runs parallel to Items, one entry per visible item in the same order. The Services
        /// setter rebuilds both together.
        /// </summary>
        IObjectInfo[] svcs = null;

        /// <summary>
        /// Gets the selected services
        /// </summary>
        [Browsable(false)]
        public IEnumerable<IObjectInfo> SelectedServices
        {
            get
            {
                // Before Services is first assigned nothing is checked, so svcs is never indexed
                // while it is null.
                foreach (int i in CheckedIndices)
                {
                    yield return svcs[i];
                }
                yield break;
            }
        }

        #endregion



        #region Services Property

        /// <summary>
        /// Initializes the control with a names converter
        /// </summary>
        /// <param name="cvt">
        /// Relative names converter
        /// </param>
        public void InitNameConverter(RelativeNamesConverter cvt)
        {
            this.cvt = cvt;
        }

        /// <summary>
        /// Initializes the control with a names converter
        /// </summary>
        /// <param name="localObjectUid">
        /// Object name to initialize the converter from
        /// </param>
        public void InitNameConverter(string localObjectUid)
        {
            cvt = new RelativeNamesConverter(localObjectUid);
        }

        /// <summary>
        /// Gets/sets the service UIDs
        /// </summary>
        [Browsable(false)]
        public IEnumerable<string> SelectedServiceIds
        {
            get
            {
                foreach (int i in CheckedIndices)
                {
                    yield return cvt != null ? cvt.Unqualify(svcs[i].uid) : svcs[i].uid;
                }
                yield break;
            }
            set
            {
                // null clears every check.
                if (value == null)
                {
                    value = new string[0];
                }
                List<string> ids;
                if (cvt == null)
                {
                    // A List passed in is reused rather than copied. Contains is linear, so the
                    // cost is items times ids.
                    ids = value as List<string> ?? new List<string>(value);
                }
                else
                {
                    ids = new List<string>();
                    foreach (string id in value)
                    {
                        ids.Add(cvt.Qualify(id));
                    }
                }

                // Items whose UID is absent are unchecked. Ids that match no item are ignored.
                for (int i = 0; i < Items.Count; i++)
                {
                    SetItemChecked(i, ids.Contains(svcs[i].uid));
                }
            }
        }

        /// <summary>
        /// Assigns a list of services to choose from
        /// </summary>
        [Browsable(false)]
        public IObjectInfo[] Services
        {
            set
            {
                // Checked ids are read before Items.Clear wipes the checks. The getter unqualifies
                // them and the setter requalifies them, so the round trip keeps the same services
                // checked.
                List<string> ids = new List<string>(SelectedServiceIds);
                List<IObjectInfo> rowsList = new List<IObjectInfo>();
                Items.Clear();
                foreach (IObjectInfo info in value)
                {
                    // Same prefix exclusion as ServiceSelectBox: "grp/1" also hides "grp/10/...".
                    if (exceptUID == "" || !info.uid.StartsWith(exceptUID))
                    {
                        Items.Add(info.name);
                        rowsList.Add(info);
                    }
                }
                svcs = rowsList.ToArray();
                SelectedServiceIds = ids;
            }
        }

        #endregion



        #region Constructor

        /// <summary>
        /// Creates a new service select list
        /// </summary>
        public ServiceSelectList()
        {
            SelectionMode = SelectionMode.One;
            // With CheckOnClick a single click toggles the check box.
            CheckOnClick = true;
        }

        #endregion
    }

    #endregion
}
