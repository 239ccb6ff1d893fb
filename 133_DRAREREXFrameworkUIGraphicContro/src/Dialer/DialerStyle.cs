/*
 * Holds the button size, margins, dialer size and label text colors that Dialer reads when sizing
 * and placing its label and buttons. Defaults come from field initializers and the constructor,
 * and every property can be reassigned afterwards. The class is marked Serializable, so instances
 * can go through the standard .NET serializers.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Dialer
{
    [Serializable]
    public class DialerStyle
    {
        /// <summary>
        /// These are readonly instance fields rather than constants because Size is a struct.
        /// Dialer reads DEFAULT_DIALER_SIZE and DEFAULT_PRESET_LABEL_SIZE directly for its initial
        /// sizes.
        /// </summary>
        public readonly Size DEFAULT_BUTTONS_SIZE = new Size(33, 47);
        public readonly Size DEFAULT_DIALER_SIZE = new Size(134, 268);
        public readonly Size DEFAULT_PRESET_LABEL_SIZE = new Size(111, 28);

        /// <summary>
        /// Starting values for VerticalMargin and HorizontalButtonMargin.
        /// </summary>
        private const int DEFAULT_VERTICAL_MARGIN = 12;
        private const int DEFAULT_HORIZONTAL_MARGIN = 9;

        private int _horizontalButtonMargin;
        private int _verticalMargin;

        private Size _buttonsSize;
        /// <summary>
        /// Set to DEFAULT_DIALER_SIZE in the constructor until DialerSize is assigned.
        /// </summary>
        private Size _dialerSize;

        /// <summary>
        /// Dialer uses the ready color when no digits are being typed and the editing color while
        /// they are.
        /// </summary>
        private Color _presetLabelReadyTextColor = Color.White;
        private Color presetLabelEditingTextColor = Color.Orange;

        public DialerStyle()
        {
            _horizontalButtonMargin = DEFAULT_HORIZONTAL_MARGIN;
            _verticalMargin = DEFAULT_VERTICAL_MARGIN;
            _buttonsSize = DEFAULT_BUTTONS_SIZE;
            _dialerSize = DEFAULT_DIALER_SIZE;
        }

        public Size ButtonsSize
        {
            get { return _buttonsSize; }
            set { _buttonsSize = value; }
        }

        public int HorizontalButtonMargin
        {
            get { return _horizontalButtonMargin; }
            set { _horizontalButtonMargin = value; }
        }

        public int VerticalMargin
        {
            get { return _verticalMargin; }
            set { _verticalMargin = value; }
        }

        public Color PresetLabelReadyTextColor
        {
            get { return _presetLabelReadyTextColor; }
            set { _presetLabelReadyTextColor = value; }
        }

        public Color PresetLabelEditingTextColor
        {
            get { return presetLabelEditingTextColor; }
            set { presetLabelEditingTextColor = value; }
        }

        public Size DialerSize
        {
            get { return _dialerSize; }
            set { _dialerSize = value; }
        }
    }
}
