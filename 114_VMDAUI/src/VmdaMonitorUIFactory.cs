/*
 * Creates a VmdaUI from the host's manager, configuration stream and uid for objects of type
 * VMDA_MON, and declares the comparison and logic operators and the interface that criteria
 * implement.
 */
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Resources;
using System.Windows.Forms;
using ConfiguratorInterface;
using MONITOR_UI;
using garvito.ngp.Common;

namespace VMDA_UI
{
	[UiObjectFactoryAttribute(ObjectTypeName = "VMDA_MON")]
	public class VmdaMonitorUIFactory : IUserObjectFactory
	{
		public IUserObject CreateUserObject(IManager mgr, Stream stream, string uid)
		{
			return new VmdaUI(mgr, stream, uid);
		}
	}

	/// <summary>
	/// Stored XML spells each member by its XmlEnum name, so renaming a member keeps old files
	/// readable, but renaming its Name breaks them.
	/// </summary>
	public enum CompareType
	{
		[XmlEnum(Name="Greater")] greater,
		[XmlEnum(Name="GreaterOrEqual")] greater_e,
		[XmlEnum(Name="Equal")] equal,
		[XmlEnum(Name="LessOrEqual")] less_e,
		[XmlEnum(Name="Less")] less,
		[XmlEnum(Name="NotEqual")] not_equal
	}

	public enum ConditionType
	{
		[XmlEnum(Name="And")] and,
		[XmlEnum(Name="Or")] or,
		[XmlEnum(Name="Not")] not
	}

	public interface IConditionBuilder
	{
		string Build(string[] classes, bool forward, double k);
		ArrayList Items { get; }
		TreeNode	CreateTree(ResourceManager rm);
		bool	Check(string[] classes);
		string	ToString(ResourceManager rm);
	}
}
