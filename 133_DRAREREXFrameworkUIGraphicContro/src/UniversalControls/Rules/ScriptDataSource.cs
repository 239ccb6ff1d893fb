/*
 * Editable script record whose new, modified and valid flags each raise EditingStatusChanged when
 * set. EditingStatus folds those flags and the deleted flag into one state.
 */
using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class ScriptDataSource : ISupportEditingStatus
    {
        public enum SourceType
        {
            Body,
            Path
        }

        private bool _isModified;
        private bool _isNew;
        /// <summary>
        /// The record starts valid, so a fresh instance reports Unchanged until a flag is set.
        /// </summary>
        private bool _isValid = true;

        public string Name { get; set; }

        public SourceType Source { get; set; }

        public bool Enabled { get; set; }

        public string Body { get; set; }

        public string Path { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                onEditingStatusChanged();
            }
        }

        public bool IsModified
        {
            get
            {
                return _isModified;
            }
            set
            {
                _isModified = value;
                onEditingStatusChanged();
            }
        }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                _isValid = value;
                onEditingStatusChanged();
            }
        }

        /// <summary>
        /// This is called from each flag setter on every assignment, including one that leaves the
        /// value the same.
        /// </summary>
        void onEditingStatusChanged()
        {
            CallHelper.Call(this, EditingStatusChanged);
        }

        public event EventHandler EditingStatusChanged;

        public EditingStatus EditingStatus
        {
            get
            {
                // Invalid outranks the other states: IsValid false with IsNew true gives Invalid.
                // Otherwise any of modified, new or deleted gives Changed.
                if (!IsValid)
                {
                    return EditingStatus.Invalid;
                }
                if (IsModified || IsNew || IsDeleted)
                {
                    return EditingStatus.Changed;
                }
                return EditingStatus.Unchanged;
            }
            set
            {
            }
        }
    }
}
