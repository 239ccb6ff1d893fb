/*
 * Hosts a list of rules in a box layout. After Create, that layout holds the add button, and
 * PropertiesLayout points new property views into the same layout. It uses its own image and icon
 * for the add button and a right menu margin of 15.
 */
#region Usings

using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using Button = DRAREREX.Framework.UI.GraphicControls.Button;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class RulesView : ViewWithProperties
    {
        #region Constructor

        public RulesView() : base()
        {
        }

        #endregion

        #region Protected properties and methods

        protected override void Create()
        {
            base.Create();

            // Added only after base.Create has run.
            _layout.Items.Add(CreateAddButton());
            Layout = _layout;
            AutoSize = true;
        }
        protected override Button CreateAddButton()
        {
            AddPropertyButton = new Button("Rules.Empty2");
            AddPropertyButton.SetIcon("Rules.AddItemMidi");

            return AddPropertyButton;
        }

        protected override int MenuRightMargin => 15;

        protected override Layout PropertiesLayout => _layout;

        #endregion

        #region Private fields

        /// <summary>
        /// Field initializers run before the base constructor, so _layout already exists even if
        /// Create is reached from there.
        /// </summary>
        private readonly BoxLayout _layout = new BoxLayout();

        #endregion
    }
}
