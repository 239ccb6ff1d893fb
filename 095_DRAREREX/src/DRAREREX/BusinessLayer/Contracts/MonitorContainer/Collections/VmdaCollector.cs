/*
 * Maintains tracked VMDA objects by id from two record kinds. highlight_object records use the
 * record Id and are stored whenever they carry full box coordinates. vmda_object records use their
 * objectId: appeared != 0 stores or replaces the object, and appeared == 0 removes it, so between
 * key frames the store follows appear and disappear events. Optional fields (type, name, HSV,
 * timestamp, temperature and unique id) are filled only after the coordinates parse.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.Utility;
using Temperature = DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.Temperature;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public class VmdaCollector : AppDataCollector<VmdaObject>
    {
        private const string HIGHLIGHT_OBJECT = "highlight_object";
        private const string VMDA_OBJECT = "vmda_object";

        protected override void Deserializer(AppDataObject obj)
        {
            switch (obj.ClassName)
            {
                case HIGHLIGHT_OBJECT:
                {
                    // The uint Id is cast to int for the key, so values above int.MaxValue become
                    // negative.
                    var raw = new VmdaObject { Id = (int)obj.Id };
                    if (parseValues(ref raw, obj.Values))
                        Data[raw.Id] = raw;

                    break;
                }

                case VMDA_OBJECT:
                {
                    // Records missing objectId or appeared are ignored and leave the store
                    // untouched.
                    if (obj.Values.TryGetValue("objectId", out var objectIdVal) &&
                        obj.Values.TryGetValue("appeared", out var appearedVal))
                    {
                        int objectId = (int)objectIdVal;
                        if (objectId < 0)
                            return;

                        // appeared must be boxed as sbyte, or the unboxing throws.
                        if ((sbyte)appearedVal != 0)
                        {
                            var raw = new VmdaObject { Id = objectId };
                            if (parseValues(ref raw, obj.Values))
                                Data[raw.Id] = raw;
                        }
                        else
                        {
                            Data.Remove(objectId);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Coordinates are required; without all four, the object is rejected and none of the other
        /// fields are read.
        /// </summary>
        private static bool parseValues(ref VmdaObject obj, IDictionary<string, object> values)
        {
            bool result = false;

            if (parseCoords(ref obj, values))
            {
                parseObjectType(ref obj, values);
                parseObjectName(ref obj, values);
                parseHsv(ref obj, values);
                parseTimestamp(ref obj, values);
                parseTemperature(ref obj, values);
                parseUniqueObjectId(ref obj, values);
                result = true;
            }

            return result;
        }

        private static bool parseCoords(ref VmdaObject obj, IDictionary<string, object> values)
        {
            bool result = false;

            if (values.TryGetValue("left", out var leftVal) &&
                values.TryGetValue("top", out var topVal) &&
                values.TryGetValue("right", out var rightVal) &&
                values.TryGetValue("bottom", out var bottomVal))
            {
                // These are unboxing casts, so each value must be boxed exactly as a double.
                obj.Left = (double)leftVal;
                obj.Top = (double)topVal;
                obj.Right = (double)rightVal;
                obj.Bottom = (double)bottomVal;
                result = true;
            }

            return result;
        }

        private static void parseObjectType(ref VmdaObject obj, IDictionary<string, object> values)
        {
            if (values.TryGetValue("objectType", out var objTypeVal))
            {
                obj.ObjectType = (sbyte)objTypeVal;
            }
        }

        private static void parseObjectName(ref VmdaObject obj, IDictionary<string, object> values)
        {
            if (values.TryGetValue("objectName", out var nameVal))
            {
                obj.ObjectName = (string)nameVal;
            }
        }

        private static void parseTemperature(ref VmdaObject obj, IDictionary<string, object> values)
        {
            if (values.TryGetValue("temperatureValue", out var tempVal) &&
                values.TryGetValue("temperatureUnit", out var tempUnitVal))
            {
                // The unit arrives boxed as int and is converted to ETemperatureUnit. Both the
                // value and the unit are needed; otherwise Temperature is null.
                obj.Temperature = new Temperature((double)tempVal, (ETemperatureUnit)(int)tempUnitVal);
            }
            else
            {
                obj.Temperature = null;
            }
        }

        private static void parseUniqueObjectId(ref VmdaObject obj, IDictionary<string, object> values)
        {
            // A missing uniqueObjectId leaves the nullable field null, and a present one must be
            // boxed as int.
            obj.UniqueObjectId = values.TryGetValue("uniqueObjectId", out var id) ? (int)id : null;
        }

        private static void parseTimestamp(ref VmdaObject obj, IDictionary<string, object> values)
        {
            // A missing timestamp becomes DateTime.MinValue, the same as in HumanBoneCollector.
            obj.Timestamp = values.TryGetValue("timestamp", out var value)
                ? ((ulong) value).FromTimestampQword()
                : DateTime.MinValue;
        }

        private static void parseHsv(ref VmdaObject obj, IDictionary<string, object> values)
        {
            // All three components are required; if any one is missing, Hsv is cleared.
            if (values.TryGetValue("hsvH", out var hVal) &&
                values.TryGetValue("hsvS", out var sVal) &&
                values.TryGetValue("hsvV", out var vVal))
            {
                obj.Hsv = new HsvColor((double)hVal, (double)sVal, (double)vVal);
            }
            else
            {
                obj.Hsv = null;
            }
        }
    }
}
