/*
 * Tracks one sliding panel for the manager: its spring, its current animation state and the spring
 * values for its opened, collapsed and hidden positions. The Try methods are the rule-checked
 * transitions, and each returns true when it moves the state. The State setter raises StateChanged
 * only on a real change. A skin change resets the panel to Expanded and recomputes the positions
 * from the panel's sizes and step direction.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.SmartPanel;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.Layouts.SmartPanel
{
    internal class SmartPanelInfo
    {
        private readonly ConstantSpring _spring;
        private SmartPanelState _panelState;
        private bool _isCollapsedTimeSet;

        public SmartPanelInfo(ISmartPanel panel, ConstantSpring spring, int openedSpringValue)
        {
            Panel = Guard.ArgumentNotNull(panel, "panel");
            _spring = Guard.ArgumentNotNull(spring, "spring");
            State = SmartPanelState.Hidden;
            panel.SkinApplied += panel_SkinApplied;
            // Must be assigned before setSpringValues, which derives the other two positions from
            // this value and from Panel.
            OpenedSpringValue = openedSpringValue;
            setSpringValues();
        }

        public int HiddenSpringValue { get; private set; }
        public int CollapsedSpringValue { get; private set; }

        public readonly ISmartPanel Panel;
        public readonly int OpenedSpringValue;

        public ConstantSpring ConstantSpring
        {
            get { return _spring; }
        }

        public SmartPanelState State
        {
            get
            {
                return _panelState;
            }
            set
            {
                if (_panelState != value)
                {
                    _panelState = value;
                    onStateChanged();
                }
            }
        }

        public bool CanHide { get; set; }

        public event EventHandler StateChanged;

        /// <summary>
        /// Clears CanHide so the manager's timer will not hide a panel that is opening; returns
        /// false when the panel is already expanded or expanding.
        /// </summary>
        public bool TryToExpand()
        {
            CanHide = false;
            _isCollapsedTimeSet = false;
            if (State != SmartPanelState.Expanded && State != SmartPanelState.CollapsedToExpanded)
            {
                State = SmartPanelState.CollapsedToExpanded;
                return true;
            }
            return false;
        }

        public bool TryToCollapseOnMouseMove()
        {
            if (!_isCollapsedTimeSet && State != SmartPanelState.ExpandedToCollapsed && State != SmartPanelState.HiddenToCollapsed)
            {
                _isCollapsedTimeSet = true;
            }
            // Only a hidden or hiding panel is brought back, to HiddenToCollapsed; in other states
            // the call changes nothing and returns false.
            if (State == SmartPanelState.Hidden || State == SmartPanelState.CollapsedToHidden)
            {
                _isCollapsedTimeSet = false;
                if (State != SmartPanelState.HiddenToCollapsed)
                {
                    State = SmartPanelState.HiddenToCollapsed;
                    return true;
                }
            }
            return false;
        }

        public bool TryToCollapseOnMouseStop()
        {
            if (CanHide && State == SmartPanelState.Expanded)
            {
                State = SmartPanelState.ExpandedToCollapsed;
                return true;
            }
            return false;
        }

        public bool TryToHide()
        {
            // Applies to Collapsed and to every transition state. A panel already in
            // CollapsedToHidden stays there, since the setter sees no change, but the call still
            // returns true.
            if (CanHide && State != SmartPanelState.Expanded && State != SmartPanelState.Hidden)
            {
                State = SmartPanelState.CollapsedToHidden;
                return true;
            }
            return false;
        }

        private void panel_SkinApplied(object sender, EventArgs e)
        {
            State = SmartPanelState.Expanded;
            setSpringValues();
        }

        private void setSpringValues()
        {
            // Math.Sign keeps only the direction of Step. Example: opened 0, Step 5, ExpandedSize
            // 100 and CollapsedSize 20 give hidden 100 and collapsed 80; Step -5 gives -100 and
            // -80.
            HiddenSpringValue = OpenedSpringValue + Math.Sign(Panel.Step) * Panel.ExpandedSize;
            CollapsedSpringValue = OpenedSpringValue + Math.Sign(Panel.Step) * (Panel.ExpandedSize - Panel.CollapsedSize);
        }

        private void onStateChanged()
        {
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
