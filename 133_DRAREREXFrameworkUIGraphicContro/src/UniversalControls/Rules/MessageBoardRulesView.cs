/*
 * Edits the whole rule set of a message board as a list of rule views, converting it to and from
 * one MessageBoardRulesParams. Reading DataSource walks the layout's current widgets and turns
 * each rule view it finds into fields of a new params object. Many of those fields are plain
 * flags, set to true just by the presence of a view. Writing removes the existing rule views and
 * rebuilds them from the params in a fixed order: one view per set flag, one per button and one
 * for the image.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class MessageBoardRulesView : RulesView
    {
        /// <summary>
        /// Registers the eight rule types the editor offers. Only the button rule gets int.MaxValue
        /// instead of 1 as its second argument. The video rule, the two related video rules and the
        /// image rule also get a third argument of true.
        /// </summary>
        protected override void FillProperties()
        {
            base.FillProperties();
            AddProperty<MessageBoardMessageRuleView>(0, 1);
            AddProperty<MessageBoardBookmarkRuleView>(0, 1);
            AddProperty<MessageBoardVideoRuleView>(0, 1, true);
            AddProperty<MessageBoardAlertPlaybackRuleView>(0, 1);
            AddProperty<MessageBoardRelatedVideoRuleView>(0, 1, true);
            AddProperty<MessageBoardRelatedVideoToLinkRuleView>(0, 1, true);
            AddProperty<MessageBoardButtonRuleView>(0, int.MaxValue);
            AddProperty<MessageBoardImageRuleView>(0, 1, true);
        }
        
        public override object DataSource
        {
            get
            {
                // Buttons starts as an empty list, so callers get a list even when no button rule
                // is present.
                var messageBoardRulesParams = new MessageBoardRulesParams { Buttons = new global::System.Collections.Generic.List<MessageBoardButtonParams>() };

                // Widgets are read in layout order. For the message and image rules a later view
                // overwrites an earlier one, while buttons are appended in order.
                foreach (var widget in (Layout as Layout).Items)
                {
                    if (widget is MessageBoardMessageRuleView messageRuleView)
                    {
                        var view = messageRuleView.DataSource as MessageBoardMessageParams;
                        messageBoardRulesParams.Message = view.Message;
                        messageBoardRulesParams.IsShowLastEvent = view.IsShowLastEvent;
                        messageBoardRulesParams.IsShowEvents = view.IsShowEvents;
                        messageBoardRulesParams.TextColor = view.TextColor;
                        messageBoardRulesParams.TextFont = view.TextFont;
                    }

                    if(widget is MessageBoardBookmarkRuleView bookmark)
                    { 
                        // The presence of a bookmark view alone means a comment is needed; its
                        // bool DataSource says whether the comment is also required.
                        messageBoardRulesParams.IsCommentNeeded = true;
                        messageBoardRulesParams.IsCommentRequired = (bool)bookmark.DataSource;
                    }

                    // The four video rules carry no data of their own, so each one only turns on
                    // its camera mode flag.
                    if(widget is MessageBoardVideoRuleView)
                        messageBoardRulesParams.IsActiveCameraMode = true;

                    if (widget is MessageBoardRelatedVideoRuleView)
                        messageBoardRulesParams.IsRelatedCameraMode = true;

                    if (widget is MessageBoardRelatedVideoToLinkRuleView)
                        messageBoardRulesParams.IsRelatedToLinkedCameraMode = true;

                    if (widget is MessageBoardAlertPlaybackRuleView)
                        messageBoardRulesParams.IsAlertCameraMode = true;

                    if (widget is MessageBoardButtonRuleView messageBoardButtonRuleView)
                    {
                        messageBoardRulesParams.Buttons.Add(messageBoardButtonRuleView.DataSource as MessageBoardButtonParams);
                    }

                    if (widget is MessageBoardImageRuleView messageBoardImageRuleView)
                    {
                        messageBoardRulesParams.Image = messageBoardImageRuleView.DataSource as MessageBoardImageParams;
                    }
                }

                return messageBoardRulesParams;
            }
            set
            {
                base.DataSource = value;
                if (value == null) return;
                // Existing rule views are removed before the rebuild so the new ones replace them
                // instead of adding to them, and DataSourceObject is then read back as the params.
                RemoveParametersControls();
                var rulesParams = DataSourceObject as MessageBoardRulesParams;
                // A message rule is created only when there is text or an event option is on; a
                // null message counts as no text, like empty text.
                if (!string.IsNullOrEmpty(rulesParams.Message) || rulesParams.IsShowLastEvent || rulesParams.IsShowEvents)
                {
                    var messageView = new MessageBoardMessageRuleView();
                    messageView.DataSource = new MessageBoardMessageParams
                    {
                        Message = rulesParams.Message,
                        IsShowLastEvent = rulesParams.IsShowLastEvent,
                        IsShowEvents = rulesParams.IsShowEvents,
                        TextColor = rulesParams.TextColor,
                        TextFont = rulesParams.TextFont
                    };

                    AddPropertyView(messageView);
                }
                // Round trip example: IsCommentNeeded true with IsCommentRequired false gives a
                // bookmark view, and the getter later yields those same two values.
                if (rulesParams.IsCommentNeeded)
                {
                    var bookmarkView = new MessageBoardBookmarkRuleView();
                    bookmarkView.DataSource = rulesParams.IsCommentRequired;
                    AddPropertyView(bookmarkView);
                }
                // Views are added in the same order that FillProperties lists the types: message,
                // bookmark, video, alert playback, the two related video rules, buttons, then
                // image.
                if (rulesParams.IsActiveCameraMode)
                {
                    AddPropertyView(new MessageBoardVideoRuleView());
                }
                if (rulesParams.IsAlertCameraMode)
                {
                    AddPropertyView(new MessageBoardAlertPlaybackRuleView());
                }
                if (rulesParams.IsRelatedCameraMode)
                {
                    AddPropertyView(new MessageBoardRelatedVideoRuleView());
                }
                if (rulesParams.IsRelatedToLinkedCameraMode)
                {
                    AddPropertyView(new MessageBoardRelatedVideoToLinkRuleView());
                }
                // Each saved button gets its own rule view, so three buttons produce three views.
                foreach (var button in rulesParams.Buttons)
                {
                    var buttonView = new MessageBoardButtonRuleView();
                    buttonView.DataSource = button;
                    AddPropertyView(buttonView);
                }
                // An image rule is created only when the params carry image params.
                if (rulesParams.Image != null)
                {
                    var imageView = new MessageBoardImageRuleView();
                    imageView.DataSource = rulesParams.Image;
                    AddPropertyView(imageView);
                }
            }
        }
    }
}
