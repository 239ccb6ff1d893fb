/*
 * Declares three recognition service offers. Only the external recognizer carries a property of
 * its own: an optional, plain-value name of the external recognizer.
 */
using ConfiguratorInterface;

namespace Offers
{
	[Offer("IDL:NorviVio.ru/ORM/RealtimeRecognizer:1.0", InterfaceName = "Recognizer")]
	public class RealtimeRecognizer : ServiceOffer
	{
	}

	[Offer("IDL:NorviVio.ru/ORM/ObjectSearcher:1.0", InterfaceName = "Searcher")]
	public class ObjectSearcherOffer : ServiceOffer
	{
	}

	[Offer("IDL:NorviVio.ru/ORM/RealtimeRecognizerExternal:1.0", InterfaceName = "RecognizerExternal")]
	public class RealtimeRecognizerExternal : ServiceOffer
	{
		[Property(Name = "external_recognizer_name", IsReference = false, Mandatory = false)]
		public string ExternalRecognizerName;

		/// <summary>
		/// Implicitly calls the parameterless ServiceOffer constructor, so id and friendly_name
		/// stay empty strings.
		/// </summary>
		public RealtimeRecognizerExternal(string externalRecognizerName)
		{
			ExternalRecognizerName = externalRecognizerName;
		}
	}
}
