/*
 * A validation message whose equality compares the text ignoring letter case, together with the
 * message type; the help URL plays no part.
 */
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
	public class ValidationSummaryMessage : IEquatable<ValidationSummaryMessage>
	{		
		public string Message { get; set; }
		public ValidationSummaryPanelMessageType MessageType { get; set; }
		public string UrlHelp { get; set; }


		#region Implementation of IEquatable<ValidationSummaryMessage>

		public bool Equals(ValidationSummaryMessage other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return string.Equals(Message, other.Message, StringComparison.OrdinalIgnoreCase) && MessageType == other.MessageType;
		}

		#endregion Implementation of IEquatable<ValidationSummaryMessage>

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (ReferenceEquals(this, obj)) return true;
			var other = obj as ValidationSummaryMessage;
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			// Hashes the text with the same case-insensitive comparer that Equals uses, so
			// messages that differ only in case, such as Error and ERROR, hash alike.
			return HashCodeUtility.GetHashForObjects(Message == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Message), MessageType);
		}
	}
}
