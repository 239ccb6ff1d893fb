/*
 * A message for the validation summary panel, with its message type and a help URL string.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public class ValidationSummaryPanelMessage
    {
        public String Message { get; set; }

        public ValidationSummaryPanelMessageType MessageType { get; set; }

        public String UrlHelp { get; set; }
    }
}
