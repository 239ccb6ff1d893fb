/*
 * A WinForms control that keeps a list of CORBA type codes and shows each one as a checkable item,
 * labelled with the full name of the .NET type the ORB maps it to. It can load more types from an
 * XML file, save the checked ones, and check or uncheck every item through one box. The Load
 * button and the TypeCodeContainer setter both go through AddTypes, which drops repeated
 * repository ids. The getter returns only the checked types. The two check handlers each detach
 * the other's handler while they change state, so neither sets off the other. Each then raises
 * Changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using omg.org.CORBA;
using TypeCode = omg.org.CORBA.TypeCode;

namespace EventTools
{
    public delegate void ChangedDelegate(object sender);

    public class TypeListEditor : UserControl
    {
        /// <summary>
        /// Backing delegate for Changed; add and remove lock on the control so subscriptions made
        /// at the same time are applied one after another. Handlers receive the control itself as
        /// sender.
        /// </summary>
        private ChangedDelegate changedHandlers;

        public event ChangedDelegate Changed
        {
            add
            {
                lock (this)
                {
                    changedHandlers = (ChangedDelegate)Delegate.Combine(changedHandlers, value);
                }
            }
            remove
            {
                lock (this)
                {
                    changedHandlers = (ChangedDelegate)Delegate.Remove(changedHandlers, value);
                }
            }
        }
        private System.ComponentModel.IContainer components;
        private Button saveInput;
        private Button loadInput;
        private OpenFileDialog openTypeDialog;
        private SaveFileDialog saveTypeDialog;
        private CheckedListBox checkedListBox1;
        private CheckBox checkBox1;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            saveInput = new Button();
            loadInput = new Button();
            openTypeDialog = new OpenFileDialog();
            saveTypeDialog = new SaveFileDialog();
            checkedListBox1 = new CheckedListBox();
            checkBox1 = new CheckBox();
            SuspendLayout();
            //
            // saveInput
            //
            saveInput.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            saveInput.Location = new System.Drawing.Point(233, 3);
            saveInput.Name = "saveInput";
            saveInput.Size = new System.Drawing.Size(75, 23);
            saveInput.TabIndex = 7;
            saveInput.Text = "Save...";
            saveInput.UseVisualStyleBackColor = true;
            saveInput.Click += new EventHandler(saveInput_Click);
            //
            // loadInput
            //
            loadInput.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            loadInput.Location = new System.Drawing.Point(152, 3);
            loadInput.Name = "loadInput";
            loadInput.Size = new System.Drawing.Size(75, 23);
            loadInput.TabIndex = 6;
            loadInput.Text = "Load...";
            loadInput.UseVisualStyleBackColor = true;
            loadInput.Click += new EventHandler(loadInput_Click);
            //
            // openTypeDialog
            //
            openTypeDialog.DefaultExt = "types";
            openTypeDialog.Filter = "Serialized type codes (*.types)|*.types|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            openTypeDialog.Title = "Load serialized event types";
            //
            // saveTypeDialog
            //
            saveTypeDialog.DefaultExt = "types";
            saveTypeDialog.FileName = "typelist";
            saveTypeDialog.Filter = "Serialized type codes (*.types)|*.types|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            saveTypeDialog.Title = "Save serialized event types";
            //
            // checkedListBox1
            //
            checkedListBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.FormattingEnabled = true;
            checkedListBox1.Location = new System.Drawing.Point(3, 30);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new System.Drawing.Size(305, 169);
            checkedListBox1.TabIndex = 9;
            checkedListBox1.ItemCheck += new ItemCheckEventHandler(checkedListBox1_ItemCheck);
            //
            // checkBox1
            //
            checkBox1.AutoSize = true;
            checkBox1.Location = new System.Drawing.Point(6, 7);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new System.Drawing.Size(114, 17);
            checkBox1.TabIndex = 10;
            checkBox1.Text = "Select/unselect all";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
            //
            // TypeListEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(checkBox1);
            Controls.Add(checkedListBox1);
            Controls.Add(saveInput);
            Controls.Add(loadInput);
            Name = "TypeListEditor";
            Size = new System.Drawing.Size(312, 208);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Shared by every instance, with root element "types"; load and save both use it, so a
        /// saved file can be loaded again.
        /// </summary>
        private static XmlSerializer tc_serializer = new XmlSerializer(typeof(garvito.ngp.Common.Serialization.TypeCodeContainer), new XmlRootAttribute("types"));
        /// <summary>
        /// Entry i here belongs to item i of checkedListBox1, because AddTypes appends to both at
        /// once and nothing removes from either; the getter relies on that pairing.
        /// </summary>
        private List<TypeCode> types = new List<TypeCode>();

        public TypeListEditor()
        {
            InitializeComponent();
        }
        [System.ComponentModel.Browsable(false)]
        public garvito.ngp.Common.Serialization.TypeCodeContainer TypeCodeContainer
        {
            get
            {
                // Selected types come out in ascending item order, as CheckedIndices lists them.
                List<TypeCode> selected = new List<TypeCode>();
                foreach (int i in checkedListBox1.CheckedIndices)
                {
                    selected.Add(types[i]);
                }
                return new garvito.ngp.Common.Serialization.TypeCodeContainer(selected.ToArray());
            }
            set
            {
                // Null clears every check mark but keeps all types in the list.
                if (value == null)
                {
                    if (checkedListBox1.CheckedIndices.Count == 0)
                    {
                        return;
                    }
                    // The indices are copied first because each SetItemChecked changes
                    // CheckedIndices during the loop; each change also raises ItemCheck, so
                    // Changed fires once per item.
                    foreach (int i in new ArrayList(checkedListBox1.CheckedIndices))
                    {
                        checkedListBox1.SetItemChecked(i, false);
                    }
                }
                else
                {
                    TypeCode[] tcs = value.TypeCodes;
                    // Types are added before any check marks are set, so every requested type
                    // already has an item to check.
                    AddTypes(tcs);

                    List<string> selected_ids = new List<string>();
                    foreach (TypeCode tc in tcs)
                    {
                        selected_ids.Add(tc.id());
                    }
                    // Example: items A, B, C and a value holding B and D; D is appended, then B
                    // and D are checked and A and C unchecked.
                    for (int i = 0; i < types.Count; i++)
                    {
                        checkedListBox1.SetItemChecked(i, selected_ids.Contains(types[i].id()));
                    }
                }
            }
        }

        private void AddTypes(IEnumerable<TypeCode> ts)
        {
            List<string> ids = new List<string>();
            foreach (TypeCode tc in types)
            {
                ids.Add(tc.id());
            }
            // Ids already present and repeats within ts are both skipped, since each new id joins
            // the list at once.
            foreach (TypeCode t in ts)
            {
                if (!ids.Contains(t.id()))
                {
                    types.Add(t);
                    ids.Add(t.id());
                    checkedListBox1.Items.Add(
                        OrbServices.GetSingleton().get_type_for_tc(t).FullName, false);
                }
            }
        }

        private void loadInput_Click(object sender, EventArgs e)
        {
            if (openTypeDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                using (Stream s = openTypeDialog.OpenFile())
                using (XmlReader reader = XmlReader.Create(s, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    garvito.ngp.Common.Serialization.TypeCodeContainer tcc = 
                        (garvito.ngp.Common.Serialization.TypeCodeContainer)
                            tc_serializer.Deserialize(reader);
                    // Loaded types are appended unchecked and existing checks stay as they are;
                    // any failure, including bad XML, is shown in a message box instead.
                    AddTypes(tcc.TypeCodes);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    ex.Message,
                    "Type load error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void saveInput_Click(object sender, EventArgs e)
        {
            if (saveTypeDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                using (Stream s = saveTypeDialog.OpenFile())
                {
                    // Only the checked types are written, through the TypeCodeContainer getter.
                    tc_serializer.Serialize(s, TypeCodeContainer);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    ex.Message,
                    "Type save error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Detached so that setting checkBox1's state below does not run the check-all or
            // uncheck-all logic.
            checkBox1.CheckedChanged -= new EventHandler(checkBox1_CheckedChanged);

            // ItemCheck fires before the new state is applied, so CheckedIndices still holds the
            // old count and is adjusted by one. Example: with 3 items, 1 checked and a second
            // being checked, count becomes 2, which gives Indeterminate.
            int count = checkedListBox1.CheckedIndices.Count;
            if (e.NewValue == CheckState.Checked)
            {
                count++;
            }
            else
            {
                count--;
            }
            if (count == 0)
            {
                if (checkBox1.CheckState != CheckState.Unchecked)
                {
                    checkBox1.CheckState = CheckState.Unchecked;
                }
            }
            else if (count == checkedListBox1.Items.Count)
            {
                if (checkBox1.CheckState != CheckState.Checked)
                {
                    checkBox1.CheckState = CheckState.Checked;
                }
            }
            else
            {
                if (checkBox1.CheckState != CheckState.Indeterminate)
                {
                    checkBox1.CheckState = CheckState.Indeterminate;
                }
            }

            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);

            if (changedHandlers != null)
            {
                changedHandlers(this);
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Indeterminate stands for a partial selection and gives no state to apply to the
            // items.
            if(checkBox1.CheckState == CheckState.Indeterminate)
            {
                return;
            }

            if (checkBox1.CheckState == CheckState.Unchecked)
            {
                if (checkedListBox1.CheckedIndices.Count == 0)
                {
                    return;
                }
                // ItemCheck is detached so the per-item changes do not each adjust checkBox1 and
                // raise Changed; Changed is raised once at the end instead.
                checkedListBox1.ItemCheck -= new ItemCheckEventHandler(checkedListBox1_ItemCheck);

                foreach (int i in new ArrayList(checkedListBox1.CheckedIndices))
                {
                    checkedListBox1.SetItemChecked(i, false);
                }
            }
            else
            {
                // If every item is already checked, the method returns without detaching or
                // raising Changed.
                if (checkedListBox1.CheckedIndices.Count == checkedListBox1.Items.Count)
                {
                    return;
                }
                checkedListBox1.ItemCheck -= new ItemCheckEventHandler(checkedListBox1_ItemCheck);
                for (int i = 0; i < checkedListBox1.Items.Count; i++)
                {
                    checkedListBox1.SetItemChecked(i, true);
                }
            }
            // Reached only after one of the detaches above, because the early returns leave before
            // detaching, so the handler is never attached twice.
            checkedListBox1.ItemCheck += new ItemCheckEventHandler(checkedListBox1_ItemCheck);

            if (changedHandlers != null)
            {
                changedHandlers(this);
            }
        }


    }
}
