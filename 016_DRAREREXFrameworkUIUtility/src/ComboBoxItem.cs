namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// An item of a combo box: the text it shows and the object it stands for. Two items with the same text are
    /// the same item, so a list rebuilt from new objects keeps the selection and drops the repeats.
    /// </summary>
    public class ComboBoxItem
    {
        private readonly string _text;

        public ComboBoxItem(string text, object value)
        {
            _text = text ?? string.Empty;
            Value = value;
        }

        public object Value { get; }

        public override string ToString()
        {
            return _text;
        }

        public override bool Equals(object obj)
        {
            return obj is ComboBoxItem other && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }
    }
}
