/*
 * A text box that accepts only numbers. Each edit is matched against a pattern and parsed;
 * out-of-range values are pulled to the nearest bound, and rejected edits restore the last
 * accepted text and caret. The value, format and range live in a NumberControlContext, which also
 * produces the display text. Setting NumericValue, accepted edits and clearing the box all raise
 * NumericValueChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.NumericControl;

namespace DRAREREX.Framework.UI.WinFormControls.NumericControl
{
    public class InputNumberComponent : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Last text accepted from an edit; setViewText restores it when a new edit fails
        /// validation.
        /// </summary>
        private string _text;
        private readonly INumberControlContext _context;
        private IContainer components;
        /// <summary>
        /// Private backing for NumericValueChanged; the add and remove accessors change it only
        /// under _eLockChanged.
        /// </summary>
        private event DataEventHandler<decimal?> _valueChanged;
        private readonly object _eLockChanged = new object();

        public InputNumberComponent(IContainer container)
        {
            // The component registers itself with the designer container first, so the container
            // argument must not be null.
            container.Add(this);
            InitializeComponent();

            _context = new NumberControlContext();

            TextChanged += numericTextBox_TextChanged;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NumericLegitimateValues LegitimateValues
        {
            get { return _context.LegitimateValues; }
            set { _context.LegitimateValues = value; }
        }

        [Category("Behaviour")]
        [DefaultValue(0)]
        public int FractionLenght
        {
            get { return _context.FractionLenght; }
            set { _context.FractionLenght = value; }
        }

        [Category("Data")]
        [DefaultValue(0)]
        public decimal? NumericValue
        {
            get { return _context.NumericValue; }
            set
            {
                if (_context.NumericValue == value)
                    return;
                    
                // Clamps to the legitimate range. For example, with Low 0 and High 100, setting
                // 150 stores 100 and setting -5 stores 0. Null stays null, because both
                // comparisons with null are false.
                _context.NumericValue = value > _context.LegitimateValues.High ? _context.LegitimateValues.High : value < _context.LegitimateValues.Low ? _context.LegitimateValues.Low : value;
                // Setting Text fires the TextChanged handler, which returns at once because Text
                // now equals the context's formatted text.
                Text = _context.Text;
                onValueChanged(new DataEventArgs<decimal?>(_context.NumericValue));
            }
        }

        [Category("Data")]
        public event DataEventHandler<decimal?> NumericValueChanged
        {
            add
            {
                lock (_eLockChanged)
                    _valueChanged += value;
            }
            remove
            {
                lock (_eLockChanged)
                    _valueChanged -= value;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods")]
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            DoubleBuffered = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Records the caret before the key's character reaches the text, so a rejected edit
            // can put the caret back there.
            _context.SelectionStart = SelectionStart;
        }

        private void numericTextBox_TextChanged(object sender, EventArgs e)
        {
            // The handler detaches itself while it may rewrite Text, so its own assignments do not
            // re-enter it. The finally block reattaches it on every path, including the early
            // returns.
            TextChanged -= numericTextBox_TextChanged;
            try
            {
                // Text equal to the formatted value came from the NumericValue setter or a clamp,
                // so it needs no revalidation.
                if (Text == _context.Text)
                    return;

                if( Text == string.Empty )
                {
                    // An empty box reports null but leaves the context's NumericValue unchanged.
                    onValueChanged(new DataEventArgs<decimal?>(null));
                    _text = Text;
                    return;                    
                }

                decimal parsed;
                // Both the pattern and decimal parsing must accept the text. For example, with '.'
                // and two fraction digits, '12.5' passes, while '12.555' or '1a' fall through to
                // setViewText.
                if (Regex.IsMatch(Text, _context.RegularExpression) && decimal.TryParse(Text, out parsed))
                {
                    _context.NumericValue = parsed;
                    if (_context.CheckLegitimateValue() == false)
                    {
                        // Out of range: a value above High becomes High and any other becomes Low.
                        // The box then shows the formatted bound with the caret at the end.
                        _context.NumericValue = _context.NumericValue > _context.LegitimateValues.High ? _context.LegitimateValues.High : _context.LegitimateValues.Low;
                        Text = _context.Text;
                        SelectionStart = Text.Length;
                    }
                    else
                        _context.SelectionStart = SelectionStart;

                    onValueChanged(new DataEventArgs<decimal?>(_context.NumericValue));
                    _text = Text;
                    return;
                }

                // Reached only when the pattern or the parse fails: the last accepted text and
                // recorded caret come back.
                setViewText();
            }
            finally
            {
                TextChanged += numericTextBox_TextChanged;
            }
        }

        private void setViewText()
        {
            Text = _text;
            SelectionStart = _context.SelectionStart;
            SelectionLength = 0;
        }

        private void onValueChanged(DataEventArgs<decimal?> e)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = _valueChanged;
            if (handler != null)
                handler(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
