/*
 * Serializable copy of a Vector3 as three doubles, used to save and load vectors through
 * StreamingInfo.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
	using System;
    using System.Linq;
    using Axiom.Math;
    using Framework.Utility;
    
	[Serializable]
	public class V3
	{
		public double X;

		public double Y;

		public double Z;

		public static explicit operator V3(Vector3 v)
		{
			return new V3 { X = v.x, Y = v.y, Z = v.z };
		}

		public Vector3 ToVector3()
		{
			return new Vector3((Real)X, (Real)Y, (Real)Z);
		}

	    /// <summary>
	    /// On save, the vector is converted to a V3 and written; on load, the read V3 is converted
	    /// back, and a missing value becomes Vector3.Zero.
	    /// </summary>
	    public static void Serialize(StreamingInfo info, string name, ref Vector3 value)
	    {
	        var skv = info.IsSaving ? (V3)value : null;
            info.Serialize(name, ref skv);
	        if (!info.IsSaving)
	            value = skv?.ToVector3() ?? Vector3.Zero;
	    }

	    /// <summary>
	    /// A null value is saved as null and loaded as null, unlike the non-nullable overload.
	    /// </summary>
	    public static void Serialize(StreamingInfo info, string name, ref Vector3? value)
	    {
	        var skv = info.IsSaving && value.HasValue
	            ? (V3)value.Value
	            : null;
	        info.Serialize(name, ref skv);
	        if (!info.IsSaving)
	            value = skv?.ToVector3();
	    }

	    /// <summary>
	    /// A null array is saved as null, and on load it becomes an empty array rather than null.
	    /// </summary>
	    public static void Serialize(StreamingInfo info, string name, ref Vector3[] value)
	    {
	        V3[] val = info.IsSaving ? value?.Select(v => (V3) v).ToArray() : null;
	        info.Serialize(name, ref val);
	        if (!info.IsSaving)
	        {
                value = val?.Select(v => v.ToVector3()).ToArray() ?? new Vector3[] {};
            }
	    }
	}
}
