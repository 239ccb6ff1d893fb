/*
 * Plain classes that XmlSerializer maps to and from configuration XML. Log pairs a directory and
 * file mask with two Cmd objects. LogLevels groups Regexp entries by level under named elements,
 * each with check patterns and pattern/replacement pairs. Array fields start empty, so readers see
 * no entries rather than null when nothing was assigned.
 */
using System.Xml.Serialization;

namespace DRAREREX.Application.LogRotateService.ConfigData
{
	public class Log
	{
		public string dir;
		public string mask;
		public Cmd move = new Cmd();
		public Cmd set = new Cmd();

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create the object before
		/// filling its fields.
		/// </summary>
		public Log()
		{
		}
	}

	public class Replace
	{
		public string pattern;
		public string replacement;

		public Replace()
		{
		}
	}

	public class Regexp
	{
		/// <summary>
		/// Each string goes in a "check" element inside a "checks" wrapper element.
		/// </summary>
		[XmlArray("checks"),XmlArrayItem("check")]
		public string[] check = new string[0];
		[XmlArray("replaces"),XmlArrayItem("replace")]
		public Replace[] replace = new Replace[0];
	}

	public class LogLevels
	{
		[XmlArray("none"),XmlArrayItem("regexp")]
		public Regexp[] none = new Regexp[0];
		[XmlArray("error"),XmlArrayItem("regexp")]
		public Regexp[] error = new Regexp[0];
		[XmlArray("warning"),XmlArrayItem("regexp")]
		public Regexp[] warning = new Regexp[0];
		[XmlArray("info"),XmlArrayItem("regexp")]
		public Regexp[] info = new Regexp[0];
		[XmlArray("debug"),XmlArrayItem("regexp")]
		public Regexp[] debug = new Regexp[0];
		[XmlArray("trace"),XmlArrayItem("regexp")]
		public Regexp[] trace = new Regexp[0];
	}
}
