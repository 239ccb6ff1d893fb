/*
 * Converts values between business-layer model objects and protobuf storage messages, and between
 * a few primitive pairs such as points, vectors and colors. A static table maps each source
 * runtime type to a conversion function. Simple pairs use lambdas, while each model/message pair
 * goes through a BlSerializer that records, for every protobuf field name, which message in an
 * inheritance chain holds that field. Saving builds one message per level of the model's base-type
 * chain, nests each message in its predecessor's oneof, and lets the model write its values by
 * name through an ISerializationInfo adapter. Loading walks the oneof chain down to the deepest
 * message that is set and constructs that model type. Nested values are converted recursively
 * through Convert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public static class MapBlConverter
    {
        /// <summary>
        /// Keyed by the exact runtime type of the value to convert; Convert does no base-type
        /// lookup, so each concrete type needs its own entry.
        /// </summary>
        private static readonly Dictionary<Type, global::System.Func<object, StreamingInfo, object>> _converters;
        /// <summary>
        /// Holds each BlSerializer under both its model type and its storage type, so Load can find
        /// the serializer of a nested message and a new serializer can find the serializers of its
        /// base types.
        /// </summary>
        private static readonly Dictionary<Type, BlSerializer> _serializers;

        /// <summary>
        /// Registration order matters: a BlSerializer looks up the serializers of its model's base
        /// types, so a base model type must be added before any type derived from it, or the lookup
        /// throws inside this static constructor. Dictionary.Add also throws if a type is
        /// registered twice.
        /// </summary>
        static MapBlConverter()
        {
            _converters = new Dictionary<Type, global::System.Func<object, StreamingInfo, object>>();
            _serializers = new Dictionary<Type, BlSerializer>();

            add<Norvivio.Bl.Primitive.Point, PointF>(p => (PointF) p);
            add<PointF, Norvivio.Bl.Primitive.Point>(p => new Norvivio.Bl.Primitive.Point(p));

            add<Axiom.Math.Vector3, Norvivio.Bl.Primitive.Point3d>(v =>
                new Norvivio.Bl.Primitive.Point3d {X = v.x, Y = v.y, Z = v.z});
            add<Norvivio.Bl.Primitive.Point3d, Axiom.Math.Vector3>(v =>
            {
                // A null Point3d converts to Vector3.Zero rather than failing.
                return v != null ? new Axiom.Math.Vector3(v.X, v.Y, v.Z) : Axiom.Math.Vector3.Zero;
            });

            add<Color, Norvivio.Bl.Primitive.Color>(c => new Norvivio.Bl.Primitive.Color(c));
            add<Norvivio.Bl.Primitive.Color, Color>(c => (Color) c);

            // Pairs registered without a lambda list the model type first and the protobuf message
            // type second, and a BlSerializer converts them in both directions.
            add<Contracts.Map.ImmersionModePointsLink, Norvivio.Bl.Maps.ImmersionModePointsLink>();
            add<Contracts.Map.VideoCameraFieldOfView, Norvivio.Bl.Maps.FieldOfView>();
            add<Contracts.Map.VideoCameraImmersionData, Norvivio.Bl.Maps.ImmersionData>();
            add<Contracts.Map.CameraVideoFrameArrangement, Norvivio.Bl.Maps.VideoFrameArrangement>();
            add<PolylineData, Norvivio.Bl.Primitive.PolylineData>();

            add<Marker, Norvivio.Bl.Maps.Marker>();
            add<VideoCameraMarker, Norvivio.Bl.Maps.CameraMarker>();
            add<TransitionToLinkedMapMarker, Norvivio.Bl.Maps.TransitionMarker>();
            add<ImmersionModeMarker, Norvivio.Bl.Maps.ImmersionModeMarker>();
            add<MacroMarker, Norvivio.Bl.Maps.MacroMarker>();
            add<IpDeviceEquipmentMarker, Norvivio.Bl.Maps.ComponentMarker>();
            add<SensorMarker, Norvivio.Bl.Maps.SensorMarker>();
            add<RelayMarker, Norvivio.Bl.Maps.RelayMarker>();
            add<DeviceNodeMarker, Norvivio.Bl.Maps.DeviceNodeMarker>();
            add<MicrophoneMarker, Norvivio.Bl.Maps.MicrophoneMarker>();
            add<SpeakerMarker, Norvivio.Bl.Maps.SpeakerMarker>();
        }

        private static void add<T1, T2>(Func<T1, T2> converter)
        {
            // Wraps the typed lambda to fit the untyped table; the StreamingInfo is ignored, and
            // an input of the wrong type throws InvalidCastException, which Convert catches.
            _converters.Add(typeof(T1), (obj, info) => converter((T1) obj));
        }

        private static void add<TModel, TStorage>()
        {
            addSerializer(new BlSerializer(typeof(TModel), typeof(TStorage)));
        }

        private static void addSerializer(BlSerializer serializer)
        {
            // Model objects always convert through Save. A storage message gets a Load entry only
            // at the root of a hierarchy (BaseField null), because a derived message is read by
            // starting from the root message and following its oneof.
            _converters.Add(serializer.ModelType, serializer.Save);
            if (serializer.BaseField == null)
            {
                _converters.Add(serializer.StorageType,
                    (obj, info) => serializer.Load(obj as IMessage, info));
            }

            _serializers.Add(serializer.ModelType, serializer);
            _serializers.Add(serializer.StorageType, serializer);
        }

        public static object Convert(object obj, StreamingInfo info = null, bool allowPass = false)
        {
            try
            {
                // An exception from any converter is logged and falls through to the allowPass
                // result; this includes a null obj failing at GetType.
                if (_converters.TryGetValue(obj.GetType(), out var converter))
                    return converter(obj, info);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Type conversion error");
            }

            // With allowPass, a value that has no converter or whose conversion failed is returned
            // unchanged, which is how plain strings and numbers reach protobuf fields; without
            // allowPass the result is null.
            if (allowPass)
                return obj;

            return null;
        }

        /// <summary>
        /// Describes one model/message pair together with the chain of serializers of its base
        /// model types, ending with itself.
        /// </summary>
        private class BlSerializer
        {
            public Type ModelType;
            public Type StorageType;
            public MessageDescriptor Descriptor;
            /// <summary>
            /// Maps a protobuf field name, and its converted form, to the field descriptor and to
            /// the index of the message in the chain that holds the field; inherited fields keep
            /// the index recorded in the base serializer.
            /// </summary>
            public Dictionary<string, Tuple<FieldDescriptor, int>> Fields =
                new Dictionary<string, Tuple<FieldDescriptor, int>>();

            /// <summary>
            /// Holds the serializers of the base types followed by this one. The code treats index
            /// 0 as the root and the entry before this one as the direct base, so positions line up
            /// with the message arrays in Save and Load.
            /// </summary>
            public List<BlSerializer> Serializers = new List<BlSerializer>();

            /// <summary>
            /// BaseField is the field in the direct base's message that holds this type's message.
            /// ChildField is the oneof in this type's message that holds a derived message; it is
            /// set on this serializer when a derived type registers.
            /// </summary>
            public FieldDescriptor BaseField;
            public OneofDescriptor ChildField;

            private BlSerializer(Type modelType, Type storageType, bool priv)
            {
                ModelType = modelType;
                StorageType = storageType;
                // Reads the descriptor from a throwaway message, since StorageInstance creates a
                // new message on every access.
                Descriptor = StorageInstance.Descriptor;
            }

            public BlSerializer(Type modelType, Type storageType)
                : this(modelType, storageType, true)
            {
                // SerializableObject2 is excluded because it has no serializer of its own; every
                // other base type must already be in _serializers.
                var derived = ReflectionHelper.GetBaseTypes(ModelType)
                    .Where(t => t != typeof(SerializableObject2)).ToList();

                Serializers.AddRange(derived.Select(t => _serializers[t]));
                var lastDerived = Serializers.LastOrDefault();
                if (lastDerived != null)
                {
                    lastDerived.Fields
                        .ForEach(pair => Fields.Add(pair.Key, pair.Value));

                    // findField picks the first message field, in field-number order, whose CLR
                    // type is this storage type, and throws if the base message has none. That
                    // field's containing oneof becomes the base's ChildField, so this step changes
                    // the already registered base serializer.
                    BaseField = lastDerived.findField(StorageType);
                    lastDerived.ChildField = BaseField.ContainingOneof;
                }

                Serializers.Add(this);
                // Own fields are indexed at derived.Count, the position this serializer takes in
                // the chain; names already inherited from the base are skipped, so base fields
                // win.
                addFields(Descriptor, derived.Count);
            }

            private FieldDescriptor findField(Type type)
            {
                return Descriptor.Fields.InFieldNumberOrder()
                    .Where(f => f.FieldType == FieldType.Message)
                    .First(f => f.MessageType.ClrType == type);
            }

            private void addFields(MessageDescriptor descriptor, int messageIndex)
            {
                foreach (var field in descriptor.Fields.InFieldNumberOrder())
                {
                    if (Fields.ContainsKey(field.Name))
                        continue;

                    var data = Tuple.Create(field, messageIndex);
                    // The raw name and the converted name point to the same tuple, so a model can
                    // use either form.
                    Fields.Add(field.Name, data);
                    // adding camelCase versions of names
                    Fields.Add(toCamelCase(field.Name), data);
                }
            }

            public IMessage StorageInstance => Activator.CreateInstance(StorageType) as IMessage;

            public static StreamingContext GetStreamingContext(StreamingInfo info)
            {
                return new StreamingContext(StreamingContextStates.Other, info);
            }

            /// <summary>
            /// Calls the model's two-argument serialization constructor, which may be non-public,
            /// with null as the first argument. Its only input is the StreamingInfo carried in the
            /// StreamingContext, whose Info is the ObjSerializer over the message chain.
            /// </summary>
            public object GetModelInstance(StreamingInfo info)
            {
                return Activator.CreateInstance(ModelType, BindingFlags.Instance |
                                                            BindingFlags.Public |
                                                            BindingFlags.NonPublic, null, new object[] {null, GetStreamingContext(info)}, global::System.Globalization.CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Upper-cases the first character of each part split at "_" and joins the parts, so
            /// map_id becomes MapId; the result is PascalCase.
            /// </summary>
            private static string toCamelCase(string name)
            {
                return string.Concat(name.SplitBySeparator("_").Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1)));
            }

            /// <summary>
            /// True once any derived type has registered under the root, because registration sets
            /// the root's ChildField.
            /// </summary>
            private bool hasInheritance => Serializers[0].ChildField != null;

            public IMessage Save(object obj, StreamingInfo info)
            {
                // Creates one fresh message per chain level and sets each into the previous one
                // through its BaseField: in a three-level chain, messages[2] is nested in
                // messages[1] and messages[1] in messages[0]. Messages are references, so linking
                // them before their fields are filled works.
                var messages = Serializers.Select(s => s.StorageInstance).ToArray();
                for (var i = 1; i < messages.Length; i++)
                {
                    var message = messages[i];
                    Serializers[i].BaseField.Accessor.SetValue(messages[hasInheritance ? i - 1 : 0],
                        message);
                }

                (obj as SerializableObject2).GetObjectData(null, GetStreamingContext(getStreamingInfo(info, true, this, messages)));

                // Only the root message is returned; the derived data is reachable through its
                // oneof.
                return messages[0];
            }

            /// <summary>
            /// Starts from a root message and, at each level, follows whichever field of the
            /// ChildField oneof is set, switching to that message type's serializer. It stops at a
            /// level that has no oneof or no case set, so the model built is the deepest type
            /// present, and messages[i] matches the index recorded in Fields.
            /// </summary>
            public object Load(IMessage message, StreamingInfo info)
            {
                var messages = new List<IMessage>{message};
                var serializer = this;
                while (true)
                {
                    var childField = serializer.ChildField;
                    if (childField == null)
                        break;

                    var valueCase = childField.Accessor.GetCaseFieldDescriptor(message);
                    if (valueCase == null)
                        break;

                    message = valueCase.Accessor.GetValue(message) as IMessage;
                    messages.Add(message);
                    serializer = _serializers[valueCase.MessageType.ClrType];
                }

                return serializer.GetModelInstance(getStreamingInfo(info, false, serializer, messages.ToArray()));
            }

            private static StreamingInfo getStreamingInfo(StreamingInfo info, bool isSaving, BlSerializer serializer, IMessage[] messages)
            {
                // A caller's info supplies IsSaving and Version; without one, the direction comes
                // from the argument and Version defaults to 5.
                var blInfo = new StreamingInfo
                {
                    IsSaving = info != null ? info.IsSaving : isSaving,
                    Version = info != null ? info.Version : 5,
                    IsNative = true
                };
                // The ObjSerializer receives blInfo itself, so nested Convert calls pass on the
                // same IsSaving and Version.
                blInfo.Info = new ObjSerializer(messages, serializer, blInfo);
                return blInfo;
            }

            private class ObjSerializer : ISerializationInfo
            {
                private readonly IMessage[] _messages;
                private readonly BlSerializer _serializer;
                private readonly StreamingInfo _info;

                public ObjSerializer(IMessage[] messages, BlSerializer serializer, StreamingInfo info)
                {
                    _messages = messages;
                    _serializer = serializer;
                    _info = info;
                }

                /// <summary>
                /// Writes a named value into the message at the field's recorded index; null values
                /// and names with no matching field are ignored, leaving the protobuf default in
                /// place.
                /// </summary>
                public void AddValue<T>(string name, object value)
                {
                    if (value == null)
                        return;

                    if (!_serializer.Fields.TryGetValue(name, out var data))
                        return;

                    var accessor = data.Item1.Accessor;
                    var pb = _messages[data.Item2];

                    // set fields which are repeated explicitly
                    if (data.Item1.IsRepeated)
                    {
                        // Repeated fields are not assigned as a whole: each element is converted
                        // and appended to the message's existing list, and a value that is not
                        // enumerable is dropped.
                        var pbCollection = accessor.GetValue(pb) as IList;
                        if (!(value is IEnumerable enumerable))
                            return;

                        enumerable.ForEach(element =>
                        {
                            pbCollection.Add(Convert(element, _info, true));
                        });
                        return;
                    }

                    // Convert with allowPass leaves plain values such as strings and numbers
                    // unchanged and turns registered types into their message or primitive
                    // counterpart.
                    accessor.SetValue(_messages[data.Item2], Convert(value, _info, true));
                }

                /// <summary>
                /// Reads a named value back; an unknown name or a null field value yields
                /// defaultValueProvider().
                /// </summary>
                public T TryGetValue<T>(string name, Func<T> defaultValueProvider)
                {
                    if (!_serializer.Fields.TryGetValue(name, out var data))
                        return defaultValueProvider();

                    var accessor = data.Item1.Accessor;
                    var pb = _messages[data.Item2];
                    var value = accessor.GetValue(pb);
                    if (value == null)
                        return defaultValueProvider();
                    
                    if (data.Item1.IsRepeated)
                    {
                        if (value is IList list)
                        {
                            // Takes the element type from an array type or from the first generic
                            // argument. An array T gets an array of converted elements; any other
                            // T gets a List of that element type, so T must accept such a list.
                            var type = typeof(T).GetElementType() ?? typeof(T).GenericTypeArguments[0];
                            if (typeof(T).IsArray)
                            {
                                var arr = Array.CreateInstance(type, list.Count);
                                list.Cast<object>().ForEach((element, index) =>
                                {
                                    arr.SetValue(Convert(element, _info, true), index);
                                });
                                return (T) (object) arr;
                            }

                            var constructedListType = typeof(List<>).MakeGenericType(type);
                            var newList = Activator.CreateInstance(constructedListType) as IList;
                            foreach (var element in list)
                            {
                                newList.Add(Convert(element, _info, true));
                            }
                            return (T) (object) newList;
                        }
                    }

                    // Non-repeated values are converted and cast to T; values without a converter
                    // pass through unchanged, so T must match the protobuf value's type.
                    return (T) Convert(value, _info, true);
                }
            }
        }
    }
}
