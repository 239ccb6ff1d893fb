namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// Represents allowed rule's action types.
	/// </summary>
	public enum ERuleActionType
	{
		/// <summary>
		/// Write to archive.
		/// </summary>
		RAT_WRITE_ARCHIVE = 0,

		/// <summary>
		/// Raise alert.
		/// </summary>
		RAT_RAISE_ALERT,

		/// <summary>
		/// Switch relay.
		/// </summary>
		RAT_SWITCH_RELAY,

		/// <summary>
		/// Goto preset.
		/// </summary>
		RAT_GOTO_PRESET,

		/// <summary>
		/// Voice notification.
		/// </summary>
		RAT_VOICE_NOTIFICATION,

		/// <summary>
		/// E-mail notification.
		/// </summary>
		RAT_EMAIL_NOTIFICATION,

		/// <summary>
		/// SMS notification.
		/// </summary>
		RAT_SMS_NOTIFICATION,

		/// <summary>
		/// GUI action.
		/// </summary>
		RAT_GUI,

		/// <summary>
		/// Arm state
		/// </summary>
		RAT_ARM_STATE,

		/// <summary>
		/// Media Maker export
		/// </summary>
		RAT_MM_EXPORT,

		/// <summary>
		/// Sirena audio notification.
		/// </summary>
        RAT_SINK_AUDIO_NOTIFICATION,

		/// <summary>
		/// Bunch of actions for one alert.
		/// </summary>
		RAT_GROUP_ACTION,

		/// <summary>
		/// Special Action (considered to be special as it should be hanled with special processing rules).
		/// </summary>
		RAT_SPECIAL_ACTION,

		/// <summary>
		/// Replication to IDM server.
		/// </summary>
		RAT_REPLICATION,

		/// <summary>
		/// Service state.
		/// </summary>
		RAT_SERVICE_STATE,

		/// <summary>
		/// Component configuration.
		/// </summary>
		RAT_CONFIGURE_ACTION,

        /// <summary>
        /// Plugin macro action invocation.
        /// </summary>
        RAT_INVOKE_MACRO_ACTION,

		/// <summary>
		/// Web query action.
		/// </summary>
		RAT_WEB_QUERY_ACTION
    }
}
