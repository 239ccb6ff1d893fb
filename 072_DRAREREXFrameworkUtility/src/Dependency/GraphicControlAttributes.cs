using System;

namespace DRAREREX.Framework.Utility.Dependency
{
	/// <summary>
	/// Marks a constructor a graphic control can be built through. The optional identifier names
	/// the control kind that constructor builds.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor)]
	public sealed class GraphicControlConstructorAttribute : Attribute
	{
		public GraphicControlConstructorAttribute() : this(string.Empty)
		{
		}

		public GraphicControlConstructorAttribute(string id)
		{
			Id = id;
		}

		public string Id { get; }
	}

	/// <summary>
	/// Marks a constructor parameter that takes a resource key, such as a skin identifier.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class GraphicControlResourceAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a constructor parameter that takes a dependency, such as a renderer, supplied by
	/// whoever builds the control.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class GraphicControlDependencyAttribute : Attribute
	{
	}
}
