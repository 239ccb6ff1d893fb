/*
 * Exposes an ObjectType flag set as a column of toggle buttons (man, group, car and, only when the
 * constructor flag allows it, abandoned object), each with a label beside it. Toggling a button
 * sets or clears its flag by going through the ObjectType property. The setter acts only on a real
 * change: it pushes the whole flag value back onto the toggles through setViewState and then
 * raises ValueChanged. The abandoned-object toggle and label exist only when
 * _isAbandonedObjectAvailable is true, and every place that touches them checks that flag first.
 * When a skin is applied, the toggles are resized to their background image and laid out by
 * SpringLayout constraints.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using Norvivio.Bl.Vmda;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    /// <summary>
    /// Элемент управления ObjectTypeParameterView.
    /// </summary>
    public class ObjectTypeParameterView : BaseParameterView, IObjectTypeParameterView
    {
        #region Fields

        /// <summary>
        /// Template key passed to Factory.CreateLabel for every label this view creates.
        /// </summary>
        private const string LabelTemplate = "{BE8E1EC5-78AA-49D8-A846-CCE4D99FC142}";

        private readonly IToggleButton _manCheckBox;
        private readonly IToggleButton _crowdCheckBox;
        private readonly IToggleButton _carCheckBox;
        /// <summary>
        /// Stays null when the abandoned-object mode is unavailable, so each use must sit behind
        /// _isAbandonedObjectAvailable.
        /// </summary>
        private readonly IToggleButton _abandonedObjectCheckBox;
        private readonly ILabel _manLabel;
        private readonly ILabel _crowdLabel;
        private readonly ILabel _carLabel;
        private readonly ILabel _abandonedObjectLabel;

        /// <summary>
        /// Holds the combined flags; it changes only through the ObjectType setter, so the toggles
        /// and listeners stay in step with it.
        /// </summary>
        private ObjectType _objectType;

        /// <summary>
        /// Set once in the constructor. It decides whether the fourth toggle and label are created,
        /// handled and laid out.
        /// </summary>
        private readonly bool _isAbandonedObjectAvailable;

        #endregion

        #region IObjectTypeParameterView members

        /// <summary>
        /// Тип выбранного объекта.
        /// </summary>
        public ObjectType ObjectType
        {
            get
            {
                return _objectType;
            }
            set
            {
                // The inequality check stops a loop: if setting IsToggleOn in setViewState raises
                // CheckedChanged again, the handler computes the value already stored and nothing
                // more happens.
                if (_objectType != value)
                {
                    _objectType = value;
                    // The toggles are updated before listeners are told, so a ValueChanged handler
                    // reads a view that already matches the new value.
                    setViewState();
                    onValueChanged();
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Событие, происходящее при смене состояния тригеров.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="factory">UI factory.</param>
        /// <param name="renderer">Графический устройство скина.</param>
        /// <param name="isAbandonedObjectAvailable">Флаг, указывающий доступен ли режим поиска "Брошенный объект".</param>
        public ObjectTypeParameterView(IUIControlsFactory factory, IGraphicControlRenderer renderer, bool isAbandonedObjectAvailable)
            : base(factory, renderer)
        {
            _isAbandonedObjectAvailable = isAbandonedObjectAvailable;
            _manCheckBox = factory.CreateDefaultCheckBox();
            _manCheckBox.SkinApplied += checkBox_SkinApplied;
            _manCheckBox.CheckedChanged += manCheckBox_CheckedChanged;

            _crowdCheckBox = factory.CreateDefaultCheckBox();
            _crowdCheckBox.SkinApplied += checkBox_SkinApplied;
            _crowdCheckBox.CheckedChanged += crowdCheckBox_CheckedChanged;

            _carCheckBox = factory.CreateDefaultCheckBox();
            _carCheckBox.CheckedChanged += carCheckBox_CheckedChanged;
            _carCheckBox.SkinApplied += checkBox_SkinApplied;

            _manLabel = Factory.CreateLabel(LabelTemplate);
            _crowdLabel = Factory.CreateLabel(LabelTemplate);
            _carLabel = Factory.CreateLabel(LabelTemplate);

            Controls.Add(_manCheckBox);
            Controls.Add(_crowdCheckBox);
            Controls.Add(_carCheckBox);
            Controls.Add(_manLabel);
            Controls.Add(_crowdLabel);
            Controls.Add(_carLabel);

            // The abandoned-object controls are only created and added to Controls here, so when
            // the flag is false they never appear and never raise events.
            if (_isAbandonedObjectAvailable)
            {
                _abandonedObjectCheckBox = factory.CreateDefaultCheckBox();
                _abandonedObjectCheckBox.SkinApplied += checkBox_SkinApplied;
                _abandonedObjectCheckBox.CheckedChanged += abandonedObjectCheckBox_CheckedChanged;
                _abandonedObjectLabel = Factory.CreateLabel(LabelTemplate);
                _abandonedObjectLabel.Text = StringResources.ObjectTypeParameterController_AbandonedObjectTitle;
                Controls.Add(_abandonedObjectCheckBox);
                Controls.Add(_abandonedObjectLabel);
            }
            _manLabel.Text = StringResources.ObjectTypeParameterController_ManTitle;
            _crowdLabel.Text = StringResources.ObjectTypeParameterController_GroupTitle;
            _carLabel.Text = StringResources.ObjectTypeParameterController_CarTitle;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Происходит после применения скина.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // Constraints are set before the base handler runs, so any work the base does after
            // the skin sees the new layout.
            setConstraints();
            base.OnSkinApplied();
        }

        #endregion

        #region Private methods

        private void abandonedObjectCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Guards against reaching the null _abandonedObjectCheckBox when the mode is
            // unavailable.
            if (!_isAbandonedObjectAvailable)
            {
                return;
            }
            if (_abandonedObjectCheckBox.IsChecked)
            {
                // Setting and clearing a single bit leaves the other selected types alone; for
                // example, Human with abandoned object checked gives Human |
                // StationarySmallObject.
                ObjectType |= ObjectType.StationarySmallObject;
            }
            else
            {
                ObjectType &= ~ObjectType.StationarySmallObject;
            }
        }

        private void carCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_carCheckBox.IsChecked)
            {
                // Example: with Human selected, checking car gives Human | Vehicle, and then
                // unchecking man leaves only Vehicle.
                ObjectType |= ObjectType.Vehicle;                
            }
            else
            {
                ObjectType &= ~ObjectType.Vehicle;
            }
        }

        private void crowdCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_crowdCheckBox.IsChecked)
            {
                ObjectType |= ObjectType.Group;
            }
            else
            {
                ObjectType &= ~ObjectType.Group;
            }
        }

        private void manCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_manCheckBox.IsChecked)
            {
                ObjectType |= ObjectType.Human;
            }
            else
            {
                ObjectType &= ~ObjectType.Human;
            }
        }

        /// <summary>
        /// Shared by every toggle: it sizes the toggle to the pixel size of its normal background
        /// image. It does nothing if the sender is not an IToggleButton or no image is set.
        /// </summary>
        void checkBox_SkinApplied(object sender, EventArgs e)
        {
            var cb = sender as IToggleButton;
            if (cb != null && null != cb.SimpleButtonStyle.NormalBackgroundImage)
            {
                cb.Size = ResourceManager.GetResourceSize(cb.SimpleButtonStyle.NormalBackgroundImage);
            }
        }

        /// <summary>
        /// Устанавливает состояние вью (чек-боксов).
        /// </summary>
        private void setViewState()
        {
            // Each toggle is on only when its whole flag bit is present in _objectType, so this
            // can reflect a value assigned from outside as well as one built from clicks.
            _manCheckBox.IsToggleOn = (_objectType & ObjectType.Human) == ObjectType.Human;
            _carCheckBox.IsToggleOn = (_objectType & ObjectType.Vehicle) == ObjectType.Vehicle;
            _crowdCheckBox.IsToggleOn = (_objectType & ObjectType.Group) == ObjectType.Group;
            if (_isAbandonedObjectAvailable)
            {
                _abandonedObjectCheckBox.IsToggleOn = (_objectType & ObjectType.StationarySmallObject) == ObjectType.StationarySmallObject;
            }
        }

        private void setConstraints()
        {
            // Clears earlier constraints for the header and the three main toggles before adding
            // them again, because this runs on every skin application.
            SpringLayout.RemoveLayoutControl(HeaderLabel);
            SpringLayout.RemoveLayoutControl(_manCheckBox);
            SpringLayout.RemoveLayoutControl(_crowdCheckBox);
            SpringLayout.RemoveLayoutControl(_carCheckBox);

            // The height is fixed at 24, and width 0 is a placeholder: the left and right
            // constraints below set the real width.
            HeaderLabel.Size = new Size(0, 24);

            // The toggles form a vertical chain: man under the header, group under man, car under
            // group and, if present, abandoned object under car. Each is indented by Offset from
            // this control's left edge.
            SpringLayout.SetConstraint(Edge.Top, _manCheckBox, 0, Edge.Bottom, HeaderLabel);
            SpringLayout.SetConstraint(Edge.Left, _manCheckBox, Offset, Edge.Left, this);

            SpringLayout.SetConstraint(Edge.Top, _crowdCheckBox, 0, Edge.Bottom, _manCheckBox);
            SpringLayout.SetConstraint(Edge.Left, _crowdCheckBox, Offset, Edge.Left, this);

            SpringLayout.SetConstraint(Edge.Top, _carCheckBox, 0, Edge.Bottom, _crowdCheckBox);
            SpringLayout.SetConstraint(Edge.Left, _carCheckBox, Offset, Edge.Left, this);

            // Each label starts 5 pixels right of its toggle, ends Offset short of
            // RemoveParameterButton's right edge, and is centred vertically on its toggle.
            SpringLayout.SetConstraint(Edge.Left, _manLabel, 5, Edge.Right, _manCheckBox);
            SpringLayout.SetConstraint(Edge.Right, _manLabel, -Offset, Edge.Right, RemoveParameterButton);
            SpringLayout.SetConstraint(Edge.VerticalCenter, _manLabel, 0, Edge.VerticalCenter, _manCheckBox);

            SpringLayout.SetConstraint(Edge.Left, _carLabel, 5, Edge.Right, _carCheckBox);
            SpringLayout.SetConstraint(Edge.Right, _carLabel, -Offset, Edge.Right, RemoveParameterButton);
            SpringLayout.SetConstraint(Edge.VerticalCenter, _carLabel, 0, Edge.VerticalCenter, _carCheckBox);

            SpringLayout.SetConstraint(Edge.Left, _crowdLabel, 5, Edge.Right, _crowdCheckBox);
            SpringLayout.SetConstraint(Edge.Right, _crowdLabel, -Offset, Edge.Right, RemoveParameterButton);
            SpringLayout.SetConstraint(Edge.VerticalCenter, _crowdLabel, 0, Edge.VerticalCenter, _crowdCheckBox);

            if (_isAbandonedObjectAvailable)
            {
                SpringLayout.SetConstraint(Edge.Top, _abandonedObjectCheckBox, 0, Edge.Bottom, _carCheckBox);
                SpringLayout.SetConstraint(Edge.Left, _abandonedObjectCheckBox, Offset, Edge.Left, this);

                SpringLayout.SetConstraint(Edge.Left, _abandonedObjectLabel, 5, Edge.Right, _abandonedObjectCheckBox);
                SpringLayout.SetConstraint(Edge.Right, _abandonedObjectLabel, -Offset, Edge.Right, RemoveParameterButton);
                SpringLayout.SetConstraint(Edge.VerticalCenter, _abandonedObjectLabel, 0, Edge.VerticalCenter, _abandonedObjectCheckBox);
            }

            SpringLayout.SetConstraint(Edge.Top, HeaderLabel, 0, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Right, HeaderLabel, -Offset, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Left, HeaderLabel, 0, Edge.Left, this);
        }

        private void onValueChanged()
        {
            // The handler is copied to a local before the null check, so a subscriber removed
            // between the check and the call cannot cause a null invocation.
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
