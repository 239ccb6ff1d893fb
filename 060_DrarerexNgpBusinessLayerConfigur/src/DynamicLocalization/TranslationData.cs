/*
 * A mutable text and description pair for one localization key. The constructor requires non-empty
 * text and a non-null description, while Merge fills only fields that are still empty from another
 * instance.
 */
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization
{
    public class TranslationData
    {
        public string Text { get; set; }
        public string Description { get; set; }

        public TranslationData(string text, string description)
        {
            Text = GuardBl.ArgumentNotNullOrEmpty(text, "text");
            Description = GuardBl.ArgumentNotNull(description, "description");
        }

        public void Merge(TranslationData data)
        {
            if (string.IsNullOrEmpty(Text))
            {
                Text = data.Text;
            }
            if (string.IsNullOrEmpty(Description))
            {
                Description = data.Description;
            }
        }
    }

}
