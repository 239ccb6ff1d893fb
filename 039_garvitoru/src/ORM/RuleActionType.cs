namespace garvito.ru.ORM {


///<summary>IDL-enum, generated via IDL-CS mapping.</summary>
[global::System.Serializable()]
[global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/ORM/RuleActionType:1.0")]
[Ch.Elca.Iiop.Idl.IdlEnumAttribute()]
public enum RuleActionType {
///<summary>generated via IDL-CS mapping.</summary>
RAT_WriteArchive,
///<summary>generated via IDL-CS mapping.</summary>
RAT_RaiseAlert,
///<summary>generated via IDL-CS mapping.</summary>
RAT_SwitchRelay,
///<summary>generated via IDL-CS mapping.</summary>
RAT_GotoPreset,
///<summary>generated via IDL-CS mapping.</summary>
RAT_VoiceNotification,
///<summary>generated via IDL-CS mapping.</summary>
RAT_EmailNotification,
///<summary>generated via IDL-CS mapping.</summary>
RAT_SmsNotification,
///<summary>generated via IDL-CS mapping.</summary>
RAT_GUI,
///<summary>generated via IDL-CS mapping.</summary>
RAT_ArmState,
///<summary>generated via IDL-CS mapping.</summary>
RAT_MMExport,
///<summary>generated via IDL-CS mapping.</summary>
RAT_SinkAudioNotification,
///<summary>generated via IDL-CS mapping.</summary>
RAT_GroupAction,
///<summary>generated via IDL-CS mapping.</summary>
RAT_SpecialAction,
///<summary>generated via IDL-CS mapping.</summary>
RAT_Replication,
///<summary>generated via IDL-CS mapping.</summary>
RAT_ServiceState,
///<summary>generated via IDL-CS mapping.</summary>
RAT_ConfigureAction,
///<summary>generated via IDL-CS mapping.</summary>
RAT_InvokeMacroAction,
///<summary>generated via IDL-CS mapping.</summary>
RAT_WebQueryAction,
///<summary>generated via IDL-CS mapping.</summary>
RAT_CloseAlert,
///<summary>generated via IDL-CS mapping.</summary>
RAT_PushEvent,
///<summary>generated via IDL-CS mapping.</summary>
RAT_PerformAcfaAction,
///<summary>generated via IDL-CS mapping.</summary>
RAT_CounterAction};
}
