/*
 * Treats the toggle buttons among its items as a single-choice set and tracks the chosen one,
 * either as the button itself or through its Tag. Buttons are hooked when they are added to Items
 * and unhooked when removed. Their CheckedChanged notifications feed back into the Selected
 * setter, which turns the chosen button on, turns every other button off and raises
 * SelectedChanged, then SelectedTagChanged. The group's minimum height follows its maximum
 * container height.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Groups;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Container;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Groups
{
    /// <summary>
    /// Группа кнопок
    /// </summary>
    public class ToggleButtonGroup : VerticalContainer, IToggleButtonGroup
    {
        /// <summary>
        /// Changed through the Selected setter, or without events when buttons are added or
        /// removed.
        /// </summary>
        private IToggleButton _selectedButton;        

        /// <summary>
        /// Экземпляр типа <see cref="ToggleButtonGroup"/>
        /// </summary>
        /// <param name="skinId">Идентификатор скина для элемента</param>
        /// <param name="renderer">Рендерер</param>
        /// <param name="factory">Фабрика</param>        
        public ToggleButtonGroup(string skinId,
            IGraphicControlRenderer renderer, 
            IGraphicControlsFactory factory) : base(skinId, renderer, factory)
        {            
            Items.ControlAdded += control_Added;
            Items.ControlRemoved += control_Removed;
        }

        /// <summary>
        /// Вызывает событие <see cref="MaximumSizeChanged"/>
        /// </summary>
        protected override void OnMaxHeigthChanged()
        {
            // The minimum is set before the base raises the event, so listeners already see it;
            // the minimum width stays 0.
            MinimumSize = new Size(0, GetControlsContainerMaxHeight());
            base.OnMaxHeigthChanged();
        }

        /// <summary>
        /// Текущая кнопка
        /// </summary>
        public IToggleButton Selected
        {
            get
            {
                return _selectedButton;
            }
            set
            {
                if (_selectedButton != value)
                {
                    // The field is set before the button is switched on. If that switch raises
                    // CheckedChanged, button_StateChanged assigns the same value and the setter
                    // stops. Switching the others off cannot reselect, because the new button is
                    // still on.
                    _selectedButton = value;
                    if (value != null)
                    {
                        value.IsToggleOn = true;
                    }

                    // With null, every button is switched off; items that are not toggle buttons
                    // are skipped.
                    Items
                        .OfType<IToggleButton>()
                        .Where(b => b != value)
                        .ForEach(b => b.IsToggleOn = false);

                    onSelectedChanged();
                    onSelectedTagChanged();
                }
            }
        }

        /// <summary>
        /// Событие изменения выбранной кнопки
        /// </summary>
        public event DataEventHandler<IToggleButton> SelectedChanged;

        /// <summary>
        /// Текущий тег.
        /// </summary>
        public object SelectedTag
        {
            get { return Selected == null ? null : Selected.Tag; }
            set
            {
                // Tags are compared by value equality, so a boxed value type matches an equal stored
                // tag.
                if (!Equals(SelectedTag, value))
                {
                    if (value == null)
                    {
                        Selected = null;
                    }
                    else
                    {
                        // With duplicate tags, the first button in Items order wins. If none
                        // matches, Selected becomes null: with tags 1 and 2 and value 3, all
                        // buttons go off and SelectedTag reads null.
                        Selected = Items
                            .OfType<IToggleButton>()                            
                            .FirstOrDefault(b => Equals(b.Tag, value));
                    }

                    // Raised here as well as inside the Selected setter, so it fires twice when
                    // the button changes and once when Selected stays the same.
                    onSelectedTagChanged();
                }
            }
        }

        /// <summary>
        /// Событие изменения тега выбранной кнопки.
        /// </summary>
        public event DataEventHandler<object> SelectedTagChanged;

        private void onSelectedChanged()
        {
            SelectedChanged.Call(this, Selected);
        }

        private void onSelectedTagChanged()
        {
            SelectedTagChanged.Call(this, SelectedTag);
        }

        private void control_Removed(object sender, ControlEventArgs e)
        {
            IToggleButton toggleButton = e.Control as IToggleButton;

            if (toggleButton != null)
            {
                toggleButton.CheckedChanged -= button_StateChanged;
                                
                // Only the field is cleared; no change events are raised for a removed selection.
                if (_selectedButton == toggleButton)
                {
                    _selectedButton = null;
                }
            }
        }

        private void control_Added(object sender, ControlEventArgs e)
        {
            IToggleButton toggleButton = e.Control as IToggleButton;

            if (toggleButton != null)
            {
                toggleButton.CheckedChanged += button_StateChanged;                                
                
                // An already-on button becomes the selection only when none is set, without events
                // and without switching other buttons off.
                if (_selectedButton == null && toggleButton.IsToggleOn)
                {
                    _selectedButton = toggleButton;
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {            
            base.Dispose();
            // Items is read after base.Dispose, hence the null check.
            if (Items != null)
            {   
                Items.ControlAdded -= control_Added;
                Items.ControlRemoved -= control_Removed;
            }
        }

        private void button_StateChanged(object sender, EventArgs eventArgs)
        {
            IToggleButton button = sender as IToggleButton;

            // A button turning on selects it. A button turning off clears the selection only when
            // every toggle button is off, for example after the selected one is unchecked.
            if (button != null && button.IsToggleOn)
            {
                Selected = button;
            }
            else if (Items.OfType<IToggleButton>().All(b => !b.IsToggleOn))
            {
                Selected = null;
            }
        }
        
    }
}
