/*
 * Describes an audio sink endpoint offer whose local id is always "audio". The second constructor
 * also fills the playback settings, all stored as strings.
 */
namespace Offers
{
	using ConfiguratorInterface;

	[Offer("IDL:garvito.ru/MMSS/SinkEndpoint:1.0", InterfaceName = "SinkEndpoint")]
	public class AudioMonitor : ServiceOffer
	{
		public AudioMonitor()
			:base("audio")
		{
		}

		public AudioMonitor(bool enabled_, string source_, string playMode_, string volume_)
			: base("audio")
		{
			// bool.ToString gives "True" or "False", so lowering the case stores "true" or
			// "false".
			enabled = enabled_.ToString().ToLower();
			source = source_;
			playMode = playMode_;
			volume = volume_;
		}

		[Property]
		public string mimetype = "application/audio";

		[Property]
		public string enabled = string.Empty;

		[Property]
		public string source = string.Empty;

		[Property]
		public string playMode = string.Empty;

		[Property]
		public string volume = string.Empty;
	}
}
