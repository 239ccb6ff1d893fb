/*
 * Carries the text settings of the message rule between the message rule view and
 * MessageBoardRulesView. MessageBoardMessageParams is a plain set of fields. The rule view's
 * DataSource getter fills a new one from its single MessageBoardMessagePropertyView, and its
 * setter copies a given one back field by field.
 */
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Holds the message text, the last-event and events display flags, the font and the colour; as
    /// a class with public fields it performs no validation of its own.
    /// </summary>
    public class MessageBoardMessageParams
    {
        public string Message;
        public bool IsShowLastEvent;
        public bool IsShowEvents;
        public Font TextFont;
        public Color TextColor;
    }

    [Caption(nameof(StringResources.MessageBoardEditor_Rules_Message))]
    public class MessageBoardMessageRuleView : RuleView
    {
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardMessagePropertyView>();
        }

        public override object DataSource
        {
            // Each read returns a new object holding the property view's current five values;
            // nothing is cached between reads.
            get => new MessageBoardMessageParams
            {
                Message = PropertyControls<MessageBoardMessagePropertyView>().First().Message,
                IsShowLastEvent = PropertyControls<MessageBoardMessagePropertyView>().First().IsShowLastEvent,
                IsShowEvents = PropertyControls<MessageBoardMessagePropertyView>().First().IsShowEvents,
                TextFont = PropertyControls<MessageBoardMessagePropertyView>().First().TextFont,
                TextColor = PropertyControls<MessageBoardMessagePropertyView>().First().TextColor
            };
            set
            {
                // The base receives the value first. Only a MessageBoardMessageParams then updates
                // the property view; any other value leaves the text settings as they were.
                base.DataSource = value;
                if (value is MessageBoardMessageParams messageParams)
                {
                    PropertyControls<MessageBoardMessagePropertyView>().First().Message = messageParams.Message;
                    PropertyControls<MessageBoardMessagePropertyView>().First().IsShowLastEvent = messageParams.IsShowLastEvent;
                    PropertyControls<MessageBoardMessagePropertyView>().First().IsShowEvents = messageParams.IsShowEvents;
                    PropertyControls<MessageBoardMessagePropertyView>().First().TextFont = messageParams.TextFont;
                    PropertyControls<MessageBoardMessagePropertyView>().First().TextColor = messageParams.TextColor;
                }
            }
        }
    }
}
