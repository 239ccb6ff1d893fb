/*
 * Redirects type names found in serialized JSON to types that exist in this program, so that the
 * stored type names still deserialize when they differ from the current ones. It extends the
 * Newtonsoft.Json default binder. The binder compares each incoming name as an exact string
 * against a fixed set of full names. A match returns a concrete type directly, and any other name
 * is resolved the default way from its assembly and type name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using Newtonsoft.Json.Serialization;

namespace DRAREREX.Application.Common
{
    public class OldVersionDeserializationBinder : DefaultSerializationBinder
    {
        /// <summary>
        /// The switch reads only typeName, so for the listed names the assemblyName argument is
        /// ignored, and matching is exact and case-sensitive.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            switch (typeName)
            {
                case "DRAREREX.BusinessLayer.LogicalObjects.LayoutDescription":
                // Both the class name and the interface name bind to the concrete
                // LayoutDescription, so data tagged with the interface can still be instantiated.
                case "DRAREREX.BusinessLayer.Contracts.LogicalObjects.ILayoutDescription":
                    return typeof(LayoutDescription);
                // Generic names must match character for character, including each bracketed
                // argument with its short assembly name; the same type written with version or
                // culture details falls through to the default case.
                case "DRAREREX.Framework.Utility.Pair`2[[System.String, mscorlib],[System.Drawing.PointF, System.Drawing]]":
                    return typeof(DRAREREX.Framework.Utility.Pair<string, PointF>);
                case "DRAREREX.Framework.Utility.HsvColor":
                    // This is the one case that maps to a type in a different namespace from the
                    // other colour types.
                    return typeof(Norvivio.Bl.Primitive.HsvColor);
                case "DRAREREX.Framework.Utility.RgbColor":
                    return typeof(RgbColor);
                case "DRAREREX.Framework.Utility.HsvDataForRange":
                    return typeof(HsvDataForRange);
                case "DRAREREX.Framework.Utility.HsvCircleBitmap":
                    return typeof(HsvCircleBitmap);
                case "DRAREREX.Framework.Utility.HsvBitmap":
                    return typeof(HsvBitmap);
                case "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Collections.Generic.List`1[[System.Drawing.PointF, System.Drawing]], mscorlib]]":
                    return typeof(Dictionary<string, List<PointF>>);
                case "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Drawing.RectangleF, System.Drawing]]":
                    return typeof(Dictionary<string, RectangleF>);
                case "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Drawing.Color, System.Drawing]]":
                    return typeof(Dictionary<string, Color>);
                default:
                    // Unlisted names, including current ones, go to the default binder unchanged.
                    return base.BindToType(assemblyName, typeName);
            }
        }
    }
}
