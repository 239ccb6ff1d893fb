/*
 * Reads a device-description XML repository with a forward-only XmlReader and builds unit types,
 * visual elements, visualisations, detectors and devices from it. Completed devices and detectors
 * go to the injected repository. Parse steps through the nodes one at a time and dispatches on
 * element name, and it sees end tags as well as start tags. The handlers share mutable cursor
 * fields, so a unit definition keeps collecting properties from the nodes that follow it until its
 * end tag, or the next definition, stores it in _units. Elements whose names end in "Ref" look up
 * earlier stored units by type name and id and clone or attach them. Consecutive same-named value
 * elements are gathered into one pending enumerated property that is committed when a differently
 * named node arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    /// <summary>
    /// All parse state lives in instance fields that the handlers read and swap, so one instance
    /// must not run two Parse calls at the same time. The static IdNameDrivers registry is shared
    /// by every instance.
    /// </summary>
    public class ParserImpl
    {
        /// <summary>
        /// getPropertyName joins the owning unit's Id and the raw property id with this separator.
        /// For example, unit "cam1" and property id "gain" become "cam1/gain".
        /// </summary>
        public const string PROPERTY_NAME_PARENT_UNIT_DELIMETR = "/";
        /// <summary>
        /// parseGroupProperty splits a group's value attribute on this character. For example,
        /// "a;b" yields two member names, and each is then prefixed with the unit id.
        /// </summary>
        public const char PROPERTY_ARRAY_TO_STRING_SPLITTER = ';';
        /// <summary>
        /// This constant and the following type-name constants are compared with a property
        /// element's xsi:type attribute in parseProperty to choose its handler. An xsi:type that
        /// matches none of them adds no property.
        /// </summary>
        private const string PROPERTY_INT_TYPE = "PropertyIntType";
        private const string PROPERTY_BOOL_TYPE = "PropertyBoolType";
        private const string PROPERTY_STRING_TYPE = "PropertyStringType";
        private const string PROPERTY_INT_RANGE_TYPE = "PropertyIntRangeType";
        private const string PROPERTY_DOUBLE_RANGE_TYPE = "PropertyDoubleRangeType";
        private const string PROPERTY_INT_ENUM_TYPE = "PropertyIntEnumType";
        private const string PROPERTY_STRING_ENUM_TYPE = "PropertyStringEnumType";
        private const string PROPERTY_EDITABLE_STRING_TYPE = "PropertyEditableStringType";
        private const string PROPERTY_DIRECTORY_PATH_TYPE = "PropertyDirectoryPathType";
        private const string PROPERTY_FILE_PATH_TYPE = "PropertyFilePathType";
        public const string PROPERTY_STRING_LIST_TYPE = "PropertyStringListType";

        public const string EVENT_TARGET_LIST_ID = "TargetList";
        public const string EVENT_HUMAN_BONE_TARGET_LIST_ID = "HumanBoneTargetList";
        public const string EVENT_TEMPERATURE_MATRIX_ID = "TemperatureMatrix";
        public const string EVENT_DEPTH_MASK_ID = "DepthMask";
        public const string EVENT_PERIODICAL_TYPE = "DetectorPeriodicalEventType";
        /// <summary>
        /// parseProperty sends any property whose id starts with this prefix to parseGroupProperty,
        /// whatever its xsi:type.
        /// </summary>
        public const string PROPERTY_GROUP_ID_PREFIX = "propGroup";
        /// <summary>
        /// Matches red:green:blue digits, then zero or more colons and optional alpha digits. The
        /// pattern is not anchored, so it can match inside a longer string. For "10:20:30", alpha
        /// is empty and readColor substitutes 255.
        /// </summary>
        private const string COLOR_PATTERN = @"(?<red>[\d]+):(?<green>[\d]+):(?<blue>[\d]+):*(?<alpha>[\d]*)";

        /// <summary>
        /// Parse refuses a repository whose version attribute is an integer greater than this
        /// value. A missing or non-integer version passes the check.
        /// </summary>
        private const int REPOSITORY_VERSION_MAJOR = 3;

        /// <summary>
        /// parseVisualisationRef registers a deferred callback here, keyed by a visualisation that
        /// is not yet in _units. parseVisualisation calls UpdateReference with each unit it stores.
        /// </summary>
        private readonly UnitTypeReferenceProvider _lazyRefUnits = new UnitTypeReferenceProvider();

        /// <summary>
        /// Receives each finished DeviceType when its device end tag arrives, and each DetectorType
        /// collected in a detectorModule when that module closes.
        /// </summary>
        private readonly IDeviceInfoRepository _repository;
        /// <summary>
        /// Holds finished definitions keyed by type name and id, and every reference handler looks
        /// units up here through findUnit. A unit enters this dictionary only when its end tag or
        /// the next definition start flushes it, so a reference can resolve only to an already
        /// flushed definition.
        /// </summary>
        private readonly Dictionary<UnitTypeKey, UnitType> _units = new Dictionary<UnitTypeKey, UnitType>();
        /// <summary>
        /// Built from the driver element in Parse. It is passed to every unit and property value
        /// created afterwards, and its Name keys the IdNameDrivers registry.
        /// </summary>
        private Driver _driver;
        /// <summary>
        /// The unit that property and reference handlers add to. parseVisualElement,
        /// parseCalibrationProperty, parseTvStandard and parseVideoSourceRef replace it temporarily
        /// and restore it afterwards.
        /// </summary>
        private UnitType _currentUnit;
        /// <summary>
        /// Non-null only between a device start tag and its end tag. Device-level reference
        /// handlers write into it.
        /// </summary>
        private DeviceType _currentDevice;
        /// <summary>
        /// Non-null only between a detectorModule start tag and its end tag. parseDetectorRef fills
        /// it while it exists.
        /// </summary>
        private List<DetectorType> _currentDetectors;
        /// <summary>
        /// The pending property that collects values from consecutive elements sharing one name,
        /// such as fps, resolution, tvStandard, calibrationProperty or codec references.
        /// commitEnumeratedProperty attaches it to _currentUnit and clears it.
        /// </summary>
        private EnumeratedUnitProperty _enumeratedUnitProperty;

        public ParserImpl(IDeviceInfoRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Passing false strips a trailing "Ref" when present and accepts names without one
        /// unchanged. For example, with a pending "videoCodec" property, "videoCodecRef" keeps
        /// accumulating and "fps" triggers a commit. An end tag with the same name does not trigger
        /// a commit. Any node with a different name does, including a node whose name is empty.
        /// </summary>
        private static bool isCommitCondition(EnumeratedUnitProperty enumeratedUnitProperty, XmlReader reader)
        {
            return enumeratedUnitProperty != null && enumeratedUnitProperty.Name != getRefBase(reader.Name, false);
        }

        /// <summary>
        /// Reads the repository header and the driver element, then loops over every remaining node
        /// and dispatches it by name. When the loop ends, the driver is removed from IdNameDrivers
        /// unless it both has a generic model and has collected id/name entries.
        /// </summary>
        public void Parse(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            // If no repository element exists, the reader runs to the end and GetAttribute yields
            // null. TryParse then fails and parsing continues without a version check.
            reader.ReadToFollowing("repository");

            // Checking for version.
            var versionString = reader.GetAttribute("version");
            int verison;
            // For example, version="4" stops parsing here, while "3" or a non-integer such as
            // "2.1" lets it continue.
            if (int.TryParse(versionString, out verison) && verison > REPOSITORY_VERSION_MAJOR)
            {
                GuardBl.LogAndFail("[ParserImpl]: Parse - can't parse file with higher version. Support version {0}, file version {1}", REPOSITORY_VERSION_MAJOR, verison);
                return;
            }

            // The embedded flag is true only for the exact lowercase string "true". Elsewhere,
            // flags read with ReadContentAsBoolean also accept "1".
            reader.ReadToFollowing("driver");
            var embed = reader.GetAttribute("embedded");
            _driver = new Driver(reader.GetAttribute("name"), reader.GetAttribute("version"), embed != null && "true" == embed);

            // The driver entry is registered before any node is parsed, so parseModel and
            // AddPropertyIdName can find it by driver name during the loop. Because the registry
            // is static, the entry outlives this instance unless the cleanup after the loop
            // removes it.
            IdNameDrivers.Add(_driver.Name, new IdNameDriver(_driver.Name));

            var skipMode = false;
            while (readNext(reader, skipMode))
            {
                // skipMode is one shot - it should be reset after an 
                // unknown node was skipped, so the pareser will be able to process 
                // the next one(no matter if it is known not).
                skipMode = false;

                // The check runs before dispatch so that a pending property is attached to the
                // unit it belongs to before a handler such as parseUnitType flushes _currentUnit
                // or replaces it.
                if (isCommitCondition(_enumeratedUnitProperty, reader))
                {
                    commitEnumeratedProperty();
                }

                // XmlReader.Read also stops on end tags, and an end tag has the same Name as its
                // start tag. So most handlers below run twice per element and use IsStartElement
                // to tell the two calls apart.
                switch (reader.Name)
                {
                    // On a start tag these flush the previous unit and open a plain UnitType. On
                    // the matching end tag they flush that unit into _units.
                    case "videoCodec":
                    case "audioSource":
                    case "audioDestination":
                    case "audioCodec":
                    case "telemetry":
                    case "ioDevice":
                    case "serialPort":
                    case "videoStreaming":
                    case "videoSource":
                    case "credentials":
                    case "textEventSource":
                    case "embeddedStorage":
                        parseUnitType(reader);
                        break;

                    case "detector":
                        parseDetector(reader);
                        break;

                    case "unit":
                        parseDeviceNode(reader);
                        break;

                    case "unitRef":
                        parseDeviceNodeRef(reader);
                        break;

                    case "visualElement":
                        parseVisualElement(reader);
                        break;

                    case "visualisation":
                        parseVisualisation(reader);
                        break;

                    case "defaultVisualisation":
                    case "eventVisualisation":
                        parseVisualisationElement(reader);
                        break;

                    case "visualisationRef":
                        parseVisualisationRef(reader);
                        break;

                    case "property":
                        parseProperty(reader);
                        break;

                    // Consecutive codec references accumulate into one pending property named
                    // after the stripped name, for example "videoCodec".
                    case "audioCodecRef":
                    case "videoCodecRef":
                        parseReferences(reader);
                        break;

                    case "tvStandard":
                        parseTvStandard(reader);
                        break;

                    case "calibrationProperty":
                        parseCalibrationProperty(reader);
                        break;

                    case "detectorRef":
                        parseDetectorRef(reader);
                        break;

                    case "fps":
                        parseFpsProperty(reader);
                        break;

                    case "fpsRange":
                        parseFpsRangeProperty(reader);
                        break;

                    case "resolution":
                        parseResolutionProperty(reader);
                        break;

                    // The start tag opens _currentDevice and the end tag registers it with the
                    // repository.
                    case "device":
                        parseDevice(reader);
                        break;

                    case "model":
                        parseModel(reader);
                        break;

                    case "videoSourceRef":
                        parseVideoSourceRef(reader);
                        break;

                    // Each of these references clones a stored unit into the current device.
                    case "telemetryRef":
                    case "audioSourceRef":
                    case "audioDestinationRef":
                    case "ioDeviceRef":
                    case "serialPortRef":
                    case "textEventSourceRef":
                    case "embeddedStorageRef":
                        parseDeviceUnit(reader);
                        break;

                    case "credentialsRef":
                        parseCredentialsRef(reader);
                        break;

                    case "event":
                        parseEvent(reader);
                        break;

                    case "operation":
                        parseOperation(reader);
                        break;

                    case "detectorModule":
                        parseDetectorModule(reader);
                        break;

                    case "input":
                        parseDetectorInput(reader);
                        break;
                    case "hsvColorRange":
                        parseHsvColorRange(reader);
                        break;
                    // These container names fall through silently, so the loop reads into their
                    // content instead of skipping it.
                    case "xml":
                        break;
                    case "repository":
                        break;
                    case "driver":
                        break;
                    case "detectorEvent":
                        break;
                    case "detectorContour":
                        break;

                    // An unrecognised element sets skipMode, so the next readNext skips the
                    // element and its whole subtree. Nameless nodes such as text also reach this
                    // branch and are stepped over.
                    default:
                        skipMode = true;
                        break;
                }
            }

            // Example: a driver with a model named "generic" and at least one id/name entry stays
            // registered. Any other driver is removed from the static registry.
            IdNameDriver driver;
            if (IdNameDrivers.TryGet(_driver.Name, out driver))
            {
                if (!driver.HasGeneric || driver.Count == 0)
                {
                    IdNameDrivers.Remove(_driver.Name);
                }
            }
        }

        /// <summary>
        /// With shouldSkip set, Skip moves past the current element and its subtree and lands on
        /// the next node. The caller then processes that node without another Read, and true is
        /// returned regardless of whether the document has ended.
        /// </summary>
        private static bool readNext(XmlReader reader, bool shouldSkip)
        {
            if (shouldSkip)
            {
                reader.Skip();
                return true;
            }

            return reader.Read();
        }

        /// <summary>
        /// Flushes the open unit into _units, silently keeping the first entry when the key is
        /// already present. A start tag then opens a DetectorType with a count range of 0 to
        /// uint.MaxValue. Obsolete is set when the attribute is "true" or "1".
        /// </summary>
        private void parseDetector(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (_currentUnit != null)
            {
                var key = new UnitTypeKey(_currentUnit);
                if (!_units.ContainsKey(key))
                {
                    _units.Add(key, _currentUnit);
                }

                _currentUnit = null;
            }

            if (reader.IsStartElement())
            {
                var id = reader.GetAttribute("id");
                var name = reader.GetAttribute("name");
                var obsolete = reader.GetAttribute("obsolete");

                _currentUnit = new DetectorType(_driver, id, name, obsolete == "true" || obsolete == "1", 0, uint.MaxValue);
            }
        }

        /// <summary>
        /// Reads the whole visual element subtree itself and builds a VisualElementType from it.
        /// That element is then wrapped as a one-value enumerated property, named by the element
        /// id, on the enclosing unit. The enclosing unit and any pending property are saved first
        /// and restored afterwards, so nested parsing does not disturb them.
        /// </summary>
        private void parseVisualElement(XmlReader reader)
        {
            if (!reader.IsStartElement())
            {
                GuardBl.LogAndFail("[ParserImpl]: parseVisualElement - schema error, no start element.");
                return;
            }

            var type = reader.Name;
            var id = reader.GetAttribute("id");
            var name = reader.GetAttribute("name");
            var embed = false;

            // ReadContentAsBoolean accepts the xs:boolean forms "true", "false", "1" and "0".
            // MoveToElement puts the reader back on the element so the following Read continues
            // from the element rather than from the attribute.
            if (reader.MoveToAttribute("embedded"))
            {
                embed = reader.ReadContentAsBoolean();
                reader.MoveToElement();
            }

            var currentUnit = _currentUnit;
            var enumeratedUnitProperty = _enumeratedUnitProperty;

            _currentUnit = new VisualElementType(_driver, type, id, name, embed);
            _enumeratedUnitProperty = null;

            // Children are handled while each next node is a start element, since IsStartElement
            // moves over whitespace and comments first. The loop stops at the first end tag. Child
            // names not listed are neither parsed nor skipped.
            while (reader.Read() && reader.IsStartElement())
            {
                switch (reader.Name)
                {
                    case "property":
                        parseProperty(reader);
                        break;
                    case "rectangles":
                        parseRectangle(reader);
                        break;
                    case "polylines":
                        parsePolyline(reader);
                        break;
                    case "mask":
                        parseMask(reader);
                        break;
                    case "relatedzones":
                        parseRelatedZones(reader);
                        break;
                }
            }

            // Nothing in this method commits a pending property, so child handlers must not leave
            // one behind.
            GuardBl.Verify(_enumeratedUnitProperty == null, "_enumeratedUnitProperty == null");

            // The property is named by the visual element's id and typed as IList. Its single
            // value carries the completed VisualElementType as its unit.
            var idProperty = new EnumeratedUnitProperty(id, typeof(IList), true);
            idProperty.AddPropertyValue(new PropertyValue(null, _currentUnit));

            _enumeratedUnitProperty = enumeratedUnitProperty;

            _currentUnit = currentUnit;
            // The id property is attached to the enclosing unit that was restored just above, not
            // to the visual element itself.
            _currentUnit.AddProperty(idProperty);
        }

        /// <summary>
        /// Adds one styled element to the visualisation currently being defined, keyed by its event
        /// attribute. A missing event becomes the empty-string key. Outside a visualisation
        /// definition the node is ignored.
        /// </summary>
        private void parseVisualisationElement(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.IsStartElement(), "[ParserImpl]: parseModel - reader.IsStartElement() == false");

            var visualisation = _currentUnit as VisualisationType;
            if (visualisation != null)
            {
                var eventId = reader.GetAttribute("event");
                var processingType = readEnum<EProcessingTypes>(reader, "processingType");

                var element = new VisualisationElementType { ProcessingType = processingType };

                // Polyline elements take a colour, a width (defaulting to 1) and a style. Image
                // elements take an image path. Any other visualisation type keeps only the
                // processing type.
                switch (visualisation.Type)
                {
                    case EVisualizationTypes.Polyline:
                        element.Color = readColor(reader);
                        element.Width = readInt(reader, "width", 1);
                        element.Style = readEnum<EPolylineStyles>(reader, "style");
                        break;
                    case EVisualizationTypes.Image:
                        element.Image = reader.GetAttribute("image");
                        break;
                }

                visualisation.Elements.Add(eventId ?? string.Empty, element);
            }
        }

        /// <summary>
        /// Uses the same flush as parseUnitType, reporting a duplicate key and keeping the stored
        /// unit. It also passes each newly stored unit to _lazyRefUnits. A start tag then opens a
        /// VisualisationType whose kind is parsed from the type attribute.
        /// </summary>
        private void parseVisualisation(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (_currentUnit != null)
            {
                var key = new UnitTypeKey(_currentUnit);
                if (_units.ContainsKey(key))
                {
                    GuardBl.LogAndFail("[ParserImpl]: parseUnitType - duplicated unit type key {0}", key);
                }
                else
                {
                    _units.Add(key, _currentUnit);
                    _lazyRefUnits.UpdateReference(_currentUnit);
                }

                _currentUnit = null;
            }

            if (reader.IsStartElement())
            {
                var localer = reader.Name;
                var id = reader.GetAttribute("id");
                var name = reader.GetAttribute("name");
                var type = readEnum<EVisualizationTypes>(reader, "type");

                _currentUnit = new VisualisationType(_driver, localer, id, name, type);
            }
        }

        /// <summary>
        /// Attaches the visualisation only when a device node exists and the unit really is a
        /// VisualisationType. It is called directly, and also as the deferred callback registered
        /// by parseVisualisationRef.
        /// </summary>
        private void visualizationReference(DeviceNodeType deviceNode, UnitType unit, bool isDefault)
        {
            var visualizationType = unit as VisualisationType;

            if (deviceNode != null && visualizationType != null)
            {
                deviceNode.AddVisualisation(visualizationType, isDefault);
            }
        }

        /// <summary>
        /// "visualisationRef" strips to "visualisation" and forms the lookup key with the id. The
        /// reference only takes effect while a DeviceNodeType definition is open and both names are
        /// present.
        /// </summary>
        private void parseVisualisationRef(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var typeName = getRefBase(reader.Name);
            var id = reader.GetAttribute("id");
            var isDefault = readDefaultFlag(reader);
            var deviceNode = _currentUnit as DeviceNodeType;

            if (typeName != null && id != null && deviceNode != null)
            {
                var unitTypeKey = new UnitTypeKey(typeName, id);
                var unit = findUnit(unitTypeKey);

                if (unit == null)
                {
                    // The lambda captures this device node instance and the default flag. A later
                    // callback therefore attaches to this node even after _currentUnit has moved
                    // on.
                    _lazyRefUnits.SetLazy(unitTypeKey, unitType => visualizationReference(deviceNode, unitType, isDefault));
                }
                else
                {
                    visualizationReference(deviceNode, unit, isDefault);
                }
            }
        }

        /// <summary>
        /// ReadStartElement moves past the start tag, and ReadContentAsString reads the text and
        /// leaves the reader on the end tag. The element text becomes the value of an "input"
        /// property. When Parse dispatches that end tag, it comes back here and is ignored because
        /// it is not a start element.
        /// </summary>
        private void parseDetectorInput(XmlReader reader)
        {
            if (reader.IsStartElement())
            {
                reader.ReadStartElement();
                var value = reader.ReadContentAsString();

                _currentUnit.AddProperty(new UnitProperty("input", typeof(string), "input", value, true));
            }
        }

        /// <summary>
        /// Returns null when no unit with this type name and id has been flushed yet.
        /// </summary>
        private UnitType findUnit(UnitTypeKey unitTypeRef)
        {
            GuardBl.ArgumentNotNull(unitTypeRef, "unitTypeRef");

            UnitType result;
            _units.TryGetValue(unitTypeRef, out result);
            return result;
        }

        /// <summary>
        /// A start tag creates the device and makes it the current unit, so following property and
        /// reference handlers write into it. The end tag registers the device and clears both
        /// fields. The assertions report nested or unmatched device tags.
        /// </summary>
        private void parseDevice(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (reader.IsStartElement())
            {
                GuardBl.LogAndAssert(_currentDevice == null, "[ParserImpl]: parseDevice - _currentDevice == null");
                _currentDevice = new DeviceType(_driver);
                _currentUnit = _currentDevice;
            }
            else
            {
                GuardBl.LogAndAssert(_currentDevice != null, "[ParserImpl]: parseDevice - _currentDevice != null");
                _repository.Register(_currentDevice);
                _currentDevice = null;
                _currentUnit = null;
            }
        }

        /// <summary>
        /// Consumes the whole model subtree in a fixed order: brand, name, then zero or more
        /// firmware elements. Each firmware produces its own Model entry. For example, brand B,
        /// name N and two firmware elements yield two Models with the same brand and name. The
        /// reader is left on the model end tag, so Parse's next Read moves past it and it is not
        /// dispatched again.
        /// </summary>
        private void parseModel(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "model", "[ParserImpl]: parseModel - reader.Name should be 'model' but was {0}", reader.Name);
            GuardBl.LogAndAssert(reader.IsStartElement(), "[ParserImpl]: parseModel - reader.IsStartElement() == false");

            var obsoleteAttribute = reader.GetAttribute("obsolete");
            var isObsolete = obsoleteAttribute == "true" || obsoleteAttribute == "1";

            // ReadToDescendant moves from the model start tag to its first brand child.
            reader.ReadToDescendant("brand");
            reader.ReadStartElement("brand");
            var brand = reader.ReadContentAsString();
            reader.ReadEndElement();

            reader.ReadStartElement("name");
            var name = reader.ReadContentAsString();
            reader.ReadEndElement();

            IdNameDriver driver;
            // A model named exactly "generic" sets HasGeneric, which is one of the two conditions
            // for keeping the driver registered after Parse.
            if (IdNameDrivers.TryGet(_driver.Name, out driver) && name == "generic")
            {
                driver.HasGeneric = true;
            }

            // Without firmware, the reader reaches the model end tag right after name, and one
            // Model with an empty firmware string is added.
            if (reader.Name == "model")
            {
                _currentDevice.Models.Add(new Model(brand, name, string.Empty, isObsolete));
            }
            else
            {
                // Each pass consumes one firmware element. The loop ends when the reader lands on
                // the model end tag.
                do
                {
                    reader.ReadStartElement("firmware");
                    var firmware = reader.ReadContentAsString();
                    reader.ReadEndElement();
                    _currentDevice.Models.Add(new Model(brand, name, firmware, isObsolete));
                }
                while (reader.Name != "model");
            }

            GuardBl.LogAndAssert(!reader.IsStartElement(), "[ParserImpl]: parseModel - reader.IsStartElement() == false");
        }

        /// <summary>
        /// A start tag opens an empty detector list that detectorRef nodes fill. The end tag
        /// registers every collected detector with the repository and closes the list.
        /// </summary>
        private void parseDetectorModule(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (reader.IsStartElement())
            {
                GuardBl.LogAndAssert(_currentDetectors == null, "[ParserImpl]: parseDetectorEngine - _currentDetectors == null");
                _currentDetectors = new List<DetectorType>();
            }
            else
            {
                GuardBl.LogAndAssert(_currentDetectors != null, "[ParserImpl]: parseDetectorEngine - _currentDetectors != null");
                foreach (var detector in _currentDetectors)
                {
                    _repository.Register(detector);
                }
                _currentDetectors = null;
            }
        }

        /// <summary>
        /// When the element has attributes, the current unit gets an event property built from its
        /// name, id and xsi:type. The element's content is then read up to the first end tag with
        /// the same name, so its children are never dispatched by Parse. The reader stays on that
        /// end tag, and Parse's next Read moves past it.
        /// </summary>
        private void parseEvent(XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                var unitProperty = UnitProperty.CreateEventUnitProperty(
                    reader.GetAttribute("name"),
                    reader.GetAttribute("id"),
                    reader.GetAttribute("xsi:type"));

                _currentUnit.AddProperty(unitProperty);
            }

            if (!reader.IsEmptyElement)
            {
                var pricintName = reader.Name;
                while (reader.Read())
                {
                    if (!reader.IsStartElement() && reader.Name == pricintName)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as parseEvent but builds an operation property from name and id
        /// only. It also consumes any child content up to the operation's end tag.
        /// </summary>
        private void parseOperation(XmlReader reader)
        {
            if (reader.HasAttributes)
            {
                var unitProperty = UnitProperty.CreateOperationUnitProperty(
                    reader.GetAttribute("name"),
                    reader.GetAttribute("id"));

                _currentUnit.AddProperty(unitProperty);
            }

            if (!reader.IsEmptyElement)
            {
                var name = reader.Name;
                while (reader.Read())
                {
                    if (!reader.IsStartElement() && reader.Name == name)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a reference such as telemetryRef id="t1" against the key (telemetry, t1),
        /// clones the stored unit and adds the clone to the current device. The clone's Index is
        /// the size of the device's existing group with the same GroupName, or 0 when GetGroup
        /// returns null.
        /// </summary>
        private void parseDeviceUnit(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(_currentDevice != null, "[ParserImpl]: parseDeviceUnit - _currentDevice != null");

            var typeName = getRefBase(reader.Name);
            var possibleUnitTypeKey = new UnitTypeKey(typeName, reader.GetAttribute("id"));
            var unitTypeRef = findUnit(possibleUnitTypeKey);

            if (unitTypeRef == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseDeviceUnit - Can't find unit {0}, device parsing will be skipped", possibleUnitTypeKey);
                return;
            }

            // Counting the number of items within the group in order to obtain device unit's index.
            var group = _currentDevice.GetGroup(unitTypeRef.GroupName);
            var clone = unitTypeRef.Clone();
            clone.Index = group != null ? @group.Count : 0;

            _currentDevice.AddUnitType(clone);

            // this is for the purpose to check if supported model when
            // parsing the model node
            var model = _currentDevice.Models.LastOrDefault(); // should be ok cuz every model is always parsed first

            if (model != null)
                model.SourceRefList.Add(reader.Name);
        }

        /// <summary>
        /// Builds a new VideoSourceType from the referenced unit's fields instead of cloning it.
        /// The video source is made the current unit while its videoStreamingRef and detectorRef
        /// children are read into it as enumerated properties. It is then added to the device, and
        /// the device becomes the current unit again.
        /// </summary>
        private void parseVideoSourceRef(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var typeName = getRefBase(reader.Name);
            var id = reader.GetAttribute("id");

            if (typeName == null || id == null)
            {
                return;
            }

            var key = new UnitTypeKey(typeName, id);
            var unit = findUnit(key);

            if (unit == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseVideoSourceRef - Can't find unit {0}, video source parsing will be skipped", key);
                return;
            }

            // Counting the number of items within the group in order to obtain device unit's index.
            var group = _currentDevice.GetGroup(unit.GroupName);
            var videoSource = new VideoSourceType(unit.Driver, unit.GroupName, unit.Id, unit.LocalizationKey, unit.Properties.Values, group != null ? @group.Count : 0);

            _currentUnit = videoSource;

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseVideoSourceRef - _enumeratedUnitProperty == null");

            var isEmptyElement = reader.IsEmptyElement;
            // An empty element reads nothing. Otherwise, children are consumed while each is a
            // start element named videoStreamingRef or detectorRef. Here, detectorRef goes through
            // parseReferences rather than parseDetectorRef.
            while (!isEmptyElement && reader.Read() && reader.IsStartElement() && (reader.Name == "videoStreamingRef" || reader.Name == "detectorRef"))
            {
                // When the stripped child name changes, for example from videoStreaming references
                // to a detectorRef, the finished group is committed onto the video source before
                // the new child is read.
                if (isCommitCondition(_enumeratedUnitProperty, reader))
                {
                    commitEnumeratedProperty();
                }
                parseReferences(reader);
                if (isCommitCondition(_enumeratedUnitProperty, reader))
                {
                    commitEnumeratedProperty();
                }
            }

            // The loop stops on the node that ended it, typically the videoSourceRef end tag. Its
            // stripped name "videoSource" differs from the pending property's name, so the last
            // group is committed here.
            if (isCommitCondition(_enumeratedUnitProperty, reader))
            {
                commitEnumeratedProperty();
            }

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseVideoSourceRef - _enumeratedUnitProperty == null");

            _currentDevice.AddUnitType(videoSource);
            _currentUnit = _currentDevice;
        }

        /// <summary>
        /// Uses the same flush as parseUnitType. A start tag then opens a DeviceNodeType whose icon
        /// source comes from the image attribute.
        /// </summary>
        private void parseDeviceNode(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (_currentUnit != null)
            {
                var key = new UnitTypeKey(_currentUnit);
                if (_units.ContainsKey(key))
                {
                    GuardBl.LogAndFail("[ParserImpl]: parseUnitType - duplicated unit type key {0}", key);
                }
                else
                {
                    _units.Add(key, _currentUnit);
                }

                _currentUnit = null;
            }

            if (reader.IsStartElement())
            {
                var typeName = reader.Name;
                var id = reader.GetAttribute("id");
                var localizationKey = reader.GetAttribute("name");
                var iconSource = reader.GetAttribute("image");

                _currentUnit = new DeviceNodeType(_driver, typeName, id, localizationKey, iconSource);
            }
        }

        /// <summary>
        /// Resolves a unitRef to a clone of a stored DeviceNodeType, applies count limits, and
        /// recursively attaches nested unitRef children as child nodes. It returns null when the id
        /// is missing, when no stored DeviceNodeType matches, or when cloning yields null.
        /// </summary>
        private DeviceNodeType parseReferenceDeviceNode(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var typeName = getRefBase(reader.Name);
            var id = reader.GetAttribute("id");
            if (typeName == null || id == null)
            {
                return null;
            }

            var key = new UnitTypeKey(typeName, id);
            var refNode = findUnit(key) as DeviceNodeType;

            if (refNode == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseReferenceIpintUnit - Can't find unit {0}, unit source parsing will be skipped", key);
                return null;
            }

            var result = refNode.Clone();
            if (result == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseReferenceIpintUnit - Can't clone unit {0}, unit source parsing will be skipped", refNode);
                return null;
            }
            uint minCount = 0;
            uint defCount = minCount;
            var maxCount = uint.MaxValue;
            // Without attributes the limits are minimum 0 and maximum uint.MaxValue, and the
            // default equals the minimum. For example, minCount="1" maxCount="4" gives 1, default
            // 1, and 4.
            getMinMaxDefaultAttributes(reader, ref minCount, ref maxCount, ref defCount);

            result.MinCount = minCount;
            result.DefaultCount = defCount;
            result.MaxCount = maxCount;

            if (!reader.IsEmptyElement)
            {
                // Each nested unitRef consumes its own children in the recursive call. The loop
                // stops at the first node that is not a unitRef start element, normally this
                // element's end tag.
                while (reader.Read() && reader.IsStartElement("unitRef"))
                {
                    var ret = parseReferenceDeviceNode(reader);
                    if (ret != null)
                        result.AddNode(ret);
                }
            }
            return result;
        }

        /// <summary>
        /// A resolved node is appended to the current device's DeviceNodes. A null result is
        /// dropped. Either way, _currentUnit is the device when this method returns.
        /// </summary>
        private void parseDeviceNodeRef(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var unitRef = parseReferenceDeviceNode(reader);
            _currentUnit = unitRef;
            if (unitRef != null)
            {
                _currentDevice.DeviceNodes.Add(unitRef);
            }
            _currentUnit = _currentDevice;
        }

        /// <summary>
        /// Only takes effect inside an open detectorModule. It adds the DetectorType instance
        /// stored in _units itself, not a clone, so the MaxCount written below is also visible
        /// through _units.
        /// </summary>
        private void parseDetectorRef(XmlReader reader)
        {
            // Check if current unit or device or detectors is null.
            GuardBl.ArgumentNotNull(reader, "reader");
            if ((_currentDetectors == null) && (_currentUnit == null))
            {
                GuardBl.LogAndAssert(_currentDetectors != null, "[ParserImpl]: parseDetectorRef - _currentDetectors is null");
                GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parseDetectorRef - _currentUnit is null");
                return;
            }

            // Get reference and find unit by key.
            var typeName = getRefBase(reader.Name);
            var id = reader.GetAttribute("id");
            var key = new UnitTypeKey(typeName, id);
            var unit = findUnit(key);
            if (unit == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseDetectorRef - Can't find unit {0}, detector parsing will be skipped", key);
                return;
            }

            if (_currentDetectors != null)
            {
                // Convert finded unit to DetectorType using minimum count and maximum count attribute.
                var detector = unit as DetectorType;
                if (detector != null)
                {
                    uint minCount = 0;
                    var maxCount = uint.MaxValue;

                    getMinMaxAttributes(reader, ref minCount, ref maxCount);

                    unit.MaxCount = maxCount;

                    // Added converted detector to current detectors collection.
                    _currentDetectors.Add(detector);
                }
            }
        }

        /// <summary>
        /// Strips a trailing "Ref", for example "detectorRef" becomes "detector". A name without
        /// the suffix is returned unchanged, and LogAndFail is called first only when
        /// suffixAbsentException is true.
        /// </summary>
        private static string getRefBase(string sourceString, bool suffixAbsentException)
        {
            const string SUFFIX = "Ref";
            if (!sourceString.EndsWith(SUFFIX))
            {
                if (suffixAbsentException)
                {
                    GuardBl.LogAndFail("[ParserImpl]: getRefBase - The string doesn't contains suffix.", "sourceString");
                }

                return sourceString;
            }

            return sourceString.Substring(0, sourceString.Length - SUFFIX.Length);
        }

        /// <summary>
        /// Used by the reference handlers, which expect element names ending in "Ref".
        /// </summary>
        private static string getRefBase(string sourceString)
        {
            return getRefBase(sourceString, true);
        }

        /// <summary>
        /// Returns a default Color with all components 0 when the attribute is absent or does not
        /// match. For example, "255:128:0" gives alpha 255, red 255, green 128 and blue 0, while
        /// "255:128:0:64" gives alpha 64. Components above 255 make Color.FromArgb throw.
        /// </summary>
        private static Color readColor(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var color = new Color();

            if (reader.MoveToAttribute("color"))
            {
                var m = Regex.Match(reader.ReadContentAsString(), COLOR_PATTERN);
                if (m.Success)
                {
                    var alphaText = m.Groups["alpha"].Value;
                    var alpha = alphaText.Length > 0 ? int.Parse(alphaText) : 255;
                    var red = int.Parse(m.Groups["red"].Value);
                    var green = int.Parse(m.Groups["green"].Value);
                    var blue = int.Parse(m.Groups["blue"].Value);
                    color = Color.FromArgb(alpha, red, green, blue);
                }
                reader.MoveToElement();
            }

            return color;
        }

        /// <summary>
        /// Keeps defaultValue when the attribute is absent. When the attribute is present but not
        /// an integer, TryParse sets the result to 0. For example, width="abc" yields 0, not the
        /// default of 1. A null format provider means the current culture.
        /// </summary>
        private static int readInt(XmlReader reader, string attributeName, int defaultValue = 0)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var result = defaultValue;

            if (reader.MoveToAttribute(attributeName))
            {
                int.TryParse(reader.ReadContentAsString(), NumberStyles.Integer, null, out result);
                reader.MoveToElement();
            }

            return result;
        }

        /// <summary>
        /// Returns default(T) when the attribute is absent or T is not an enum. Parsing ignores
        /// case, so "polyline" matches Polyline. A name that matches no member makes Enum.Parse
        /// throw.
        /// </summary>
        private static T readEnum<T>(XmlReader reader, string attributeName) where T : struct
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var result = new T();

            if (typeof(T).IsEnum)
            {
                if (reader.MoveToAttribute(attributeName))
                {
                    result = (T)Enum.Parse(typeof(T), reader.ReadContentAsString(), true);
                    reader.MoveToElement();
                }
            }

            return result;
        }

        /// <summary>
        /// An absent default attribute means false. A present one must be an xs:boolean value, or
        /// ReadContentAsBoolean throws.
        /// </summary>
        private static bool readDefaultFlag(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var isDefault = false;

            if (reader.MoveToAttribute("default"))
            {
                isDefault = reader.ReadContentAsBoolean();
                reader.MoveToElement();
            }

            return isDefault;
        }

        /// <summary>
        /// Returns an empty string rather than null when there is no name attribute, so callers can
        /// test it with IsNullOrEmpty.
        /// </summary>
        private static string readName(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            var name = string.Empty;
            if (reader.MoveToAttribute("name"))
            {
                name = reader.ReadContentAsString();
                reader.MoveToElement();
            }

            return name;
        }

        /// <summary>
        /// Requires a pending property. A property named "tvStandard" is passed to
        /// TvStandardCorrector before Commite. The property is then attached to whatever
        /// _currentUnit is at this moment, and the pending slot is cleared.
        /// </summary>
        private void commitEnumeratedProperty()
        {
            if (_enumeratedUnitProperty.Name == "tvStandard")
            {
                TvStandardCorrector.CorrectTvStandardProperty(_enumeratedUnitProperty);
            }

            _enumeratedUnitProperty.Commite();
            _currentUnit.AddProperty(_enumeratedUnitProperty);

            _enumeratedUnitProperty = null;
        }

        /// <summary>
        /// Sets the device's credentials from the referenced unit, then rebuilds the device's
        /// read-only list without duplicates. The list is the union of the unit's string
        /// ReadOnlyProperties values and the device's invisible properties. For example, read-only
        /// {a,b} and invisible {b,c} give {a,b,c}.
        /// </summary>
        private void parseCredentialsRef(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            var id = reader.GetAttribute("id");
            var key = new UnitTypeKey(getRefBase(reader.Name), id);

            var unit = findUnit(key);

            if (unit == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseCredentialsRef - Can't find unit {0}, credentials parsing will be skipped", key);
                return;
            }
            _currentDevice.SetCredentials(new Credentials(unit));

            var readOnlyList = new List<string>();

            var readOnlyTaken = unit.FindProperty("ReadOnlyProperties") as EnumeratedUnitProperty;
            if (readOnlyTaken != null)
            {
                if (readOnlyTaken.PropertyType == typeof(string))
                    readOnlyList.AddRange(readOnlyTaken.Values.Select(pv => pv.Value.ToString()));
            }

            var invisibleTaken = unit.FindProperty("InvisibleProperties") as EnumeratedUnitProperty;
            if (invisibleTaken != null)
            {
                if (typeof(string) == invisibleTaken.PropertyType)
                    _currentDevice.SetInvisibleProperties(invisibleTaken.Values.Select(p => p.Value.ToString()));
            }

            foreach (var s in _currentDevice.InvisibleProperties)
            {
                if (!readOnlyList.Contains(s))
                {
                    readOnlyList.Add(s);
                }
            }

            // update read only properties list
            _currentDevice.SetReadOnlyProperties(readOnlyList);
        }

        /// <summary>
        /// The first reference opens a pending string property named after the stripped element
        /// name, and later consecutive references with the same name append to it. Each value's
        /// unit is a clone whose Index equals the number of values already present. For example,
        /// three videoCodecRef elements give indices 0, 1 and 2. A missing unit returns before
        /// anything is added, so the indices stay contiguous.
        /// </summary>
        private void parseReferences(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (_enumeratedUnitProperty == null)
            {
                _enumeratedUnitProperty = new EnumeratedUnitProperty(getRefBase(reader.Name), typeof(string));
            }

            // Callers must commit before a reference with a different name arrives. Parse and
            // parseVideoSourceRef do this through isCommitCondition.
            GuardBl.LogAndAssert(_enumeratedUnitProperty.Name == getRefBase(reader.Name), "[ParserImpl]: parseReferences - _enumeratedUnitProperty.Name == getRefBase(reader.Name)");

            var id = reader.GetAttribute("id");
            var isDefault = readDefaultFlag(reader);
            var key = new UnitTypeKey(_enumeratedUnitProperty.Name, id);

            var unit = findUnit(key);

            if (unit == null)
            {
                GuardBl.LogAndFail("[ParserImpl]: parseReferences - Can't find unit {0}, references parsing will be skipped", key);
                return;
            }

            var clone = unit.Clone();
            clone.Index = _enumeratedUnitProperty.Values.Length;

            GuardBl.LogAndAssert(clone.GetType() == unit.GetType(), "[ParserImpl]: parseReferences - clone.GetType() == unitType.GetType()");
            uint minCount = 0;
            uint maxCount = uint.MaxValue;
            getMinMaxAttributes(reader, ref minCount, ref maxCount);
            clone.MinCount = minCount;
            clone.MaxCount = maxCount;

            // The value holds the raw id, the configured clone, the default flag, the referenced
            // unit's localization key and the driver.
            var value = new PropertyValue(id, clone, isDefault, unit.LocalizationKey, _driver);
            _enumeratedUnitProperty.AddPropertyValue(value);
        }

        /// <summary>
        /// Takes the localization key from the name attribute. Otherwise it takes the id, but only
        /// when the id differs from property.Name, which is usually unit-prefixed. For example,
        /// unit "cam" with id "gain" gives Name "cam/gain" and key "gain". A value attribute is
        /// read after default, so it overrides the default and also makes the property read-only.
        /// Both are converted to the property's type.
        /// </summary>
        private static void readPropertyAttributes(XmlReader reader, UnitProperty property)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.ArgumentNotNull(property, "property");

            var type = property.PropertyType;

            if (reader.MoveToAttribute("name"))
            {
                property.LocalizationKey = reader.ReadContentAsString();
            }
            else
            {
                var id = reader.GetAttribute("id");
                if (id != property.Name)
                {
                    property.LocalizationKey = id;
                }
            }

            if (reader.MoveToAttribute("default"))
            {
                property.DefaultValue = reader.ReadContentAs(type, null);
            }

            if (reader.MoveToAttribute("value"))
            {
                property.DefaultValue = reader.ReadContentAs(type, null);
                property.IsReadOnly = true;
            }

            if (reader.MoveToAttribute("requiresReboot"))
            {
                property.IsRequiredReboot = reader.ReadContentAsBoolean();
            }

            // MoveToAttribute leaves the reader on the last attribute it found. Moving back to the
            // element lets callers inspect IsEmptyElement and Read from the element itself.
            if (reader.NodeType == XmlNodeType.Attribute)
                reader.MoveToElement();
        }

        /// <summary>
        /// IsAncillary is left at UnitProperty's own setting for units whose GroupName is
        /// "credentials". Otherwise bool properties get false, and int, string and string[]
        /// properties get true.
        /// </summary>
        private void parseSimpleProperty(XmlReader reader, string propertyName, Type type, bool isAncillary)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.ArgumentNotNull(type, "type");
            GuardBl.LogAndAssert(reader.Name == "property", "[ParserImpl]: parseSimpleProperty - reader.Name should be 'property' but was {0}", reader.Name);
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parseSimpleProperty -_currentUnit != null, reader.Name = {0}", reader.Name);

            var prop = new UnitProperty(propertyName, type);
            readPropertyAttributes(reader, prop);
            if (_currentUnit.GroupName != "credentials")
                prop.IsAncillary = isAncillary;
            _currentUnit.AddProperty(prop);
        }

        /// <summary>
        /// Creates a string enumerated property flagged as a group. Each member named in the value
        /// attribute is prefixed with the current unit's id. For example, in unit "cam", value
        /// "a;b" gives "cam/a" and "cam/b", and "a;;b" also adds "cam/" for the empty segment.
        /// </summary>
        private void parseGroupProperty(XmlReader reader, string propertyName)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "property", "[ParserImpl]: parseGroupProperty - reader.Name should be 'property' but was {0}", reader.Name);
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parseGroupProperty - _currentUnit != null, reader.Name = {0}", reader.Name);

            var property = new EnumeratedUnitProperty(propertyName, typeof(string));
            property.IsGroup = true;
            readPropertyAttributes(reader, property);
            if (reader.MoveToAttribute("value"))
            {
                var values = reader.ReadContentAsString();
                foreach (var value in values.Split(new[] { PROPERTY_ARRAY_TO_STRING_SPLITTER }))
                    property.AddPropertyValue(new PropertyValue(getPropertyName(value)));
            }
            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// Consumes the property's value children. For example, a value with default="true" and
        /// name="Off" and text 0 adds the value 0 displayed as "Off". A string value without a name
        /// is displayed as its own text. The property is committed at once, so values never carry
        /// over to later siblings. For that reason no property may be pending on entry.
        /// </summary>
        private void parseEnumProperty(XmlReader reader, string propertyName, Type type)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.ArgumentNotNull(type, "type");

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseEnumProperty - _enumeratedUnitProperty ==  null");

            _enumeratedUnitProperty = new EnumeratedUnitProperty(propertyName, type);

            readPropertyAttributes(reader, _enumeratedUnitProperty);

            reader.ReadToDescendant("value");
            // ReadElementContentAs moves past each value's end tag. The loop continues only while
            // the reader lands on another node named value.
            while (reader.Name == "value")
            {
                var isDefault = readDefaultFlag(reader);
                var displayName = readName(reader);
                var val = reader.ReadElementContentAs(type, null);

                if (type == typeof(string) && string.IsNullOrEmpty(displayName))
                {
                    displayName = val.ToString();
                }

                _enumeratedUnitProperty.AddPropertyValue(new PropertyValue(val, null, isDefault, displayName, _driver));
            }

            commitEnumeratedProperty();
        }

        /// <summary>
        /// Produces a plain UnitProperty of the given type from the element's attributes. It has no
        /// range and no ancillary flag.
        /// </summary>
        private void parseEditableProperty(XmlReader reader, string propertyName, Type type)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.ArgumentNotNull(reader, "propertyName");
            GuardBl.ArgumentNotNull(type, "type");
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parsePropertyIntRangeType - _currentUnit != null");

            var prop = new UnitProperty(propertyName, type);
            readPropertyAttributes(reader, prop);
            _currentUnit.AddProperty(prop);
        }

        /// <summary>
        /// For example, an fps element with default="true" and text 25 adds 25 to the pending int
        /// "fps" property. Consecutive fps siblings accumulate until a differently named node
        /// commits them. The reader is left on the fps end tag, so Parse's next Read moves past it
        /// without dispatching it again.
        /// </summary>
        private void parseFpsProperty(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "fps", "[ParserImpl]: parseFpsProperty - reader.Name shuld be 'fps' but was {0}", reader.Name);

            if (_enumeratedUnitProperty == null)
            {
                _enumeratedUnitProperty = new EnumeratedUnitProperty("fps", typeof(int));
            }

            var isDefault = readDefaultFlag(reader);
            reader.Read();
            var val = reader.ReadContentAsInt();

            GuardBl.LogAndAssert(reader.Name == "fps", "[ParserImpl]: parseFpsProperty - reader.Name should be 'fps' but was {0}", reader.Name);
            GuardBl.LogAndAssert(!reader.IsStartElement(), "[ParserImpl]: parseFpsProperty - reader.IsStartElement() == false");

            _enumeratedUnitProperty.AddPropertyValue(new PropertyValue(val, null, isDefault));
        }

        /// <summary>
        /// Expects the children min, max and default in that order, and each
        /// ReadElementContentAsInt moves past one end tag. The result is a single "fps" property
        /// with that range and default, added directly rather than through the pending property.
        /// Its name is not unit-prefixed.
        /// </summary>
        private void parseFpsRangeProperty(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "fpsRange", "[ParserImpl]: parseFpsRangeProperty - reader.Name should be 'fpsRange' but was {0}", reader.Name);

            var property = new UnitProperty("fps", typeof(int));

            reader.Read();
            GuardBl.LogAndAssert(reader.Name == "min", "[ParserImpl]: parseFpsRangeProperty - reader.Name should be 'min' but was {0}", reader.Name);
            var minValue = reader.ReadElementContentAsInt();

            GuardBl.LogAndAssert(reader.Name == "max", "[ParserImpl]: parseFpsRangeProperty - reader.Name should be 'max' but was {0}", reader.Name);
            var maxValue = reader.ReadElementContentAsInt();

            GuardBl.LogAndAssert(reader.Name == "default", "[ParserImpl]: parseFpsRangeProperty - reader.Name should be 'default' but was {0}", reader.Name);
            var defaultValue = reader.ReadElementContentAsInt();

            GuardBl.LogAndAssert(reader.Name == "fpsRange", "[ParserImpl]: parseFpsRangeProperty - reader.Name should be 'fpsRange' but was {0}", reader.Name);
            GuardBl.LogAndAssert(!reader.IsStartElement(), "[ParserImpl]: parseFpsRangeProperty - reader.IsStartElement() == false");

            property.DefaultValue = defaultValue;
            property.SetRange(new Range(minValue, maxValue));
            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// Adds one value to the pending "resolution" property. For example, width="1920" and
        /// height="1080" give Size(1920, 1080), and a missing dimension becomes 0. The element text
        /// is the value and the name attribute the display name.
        /// </summary>
        private void parseResolutionProperty(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "resolution", "[ParserImpl]: parseFpsRangeProperty - reader.Name should be 'resolution' but was {0}", reader.Name);

            if (_enumeratedUnitProperty == null)
            {
                _enumeratedUnitProperty = new EnumeratedUnitProperty("resolution", typeof(string));
            }

            var isDefault = readDefaultFlag(reader);

            var width = 0;
            if (reader.MoveToAttribute("width"))
            {
                width = reader.ReadContentAsInt();
                reader.MoveToElement();
            }

            var height = 0;
            if (reader.MoveToAttribute("height"))
            {
                height = reader.ReadContentAsInt();
                reader.MoveToElement();
            }

            var dimension = new Size(width, height);
            var displayName = readName(reader);
            // Moves past the start tag. When the element is empty the reader stays on it, and the
            // HasValue check then keeps the text empty.
            if (!reader.IsEmptyElement)
                reader.Read();

            var val = string.Empty;
            // A text node has a value, so its content is read and the reader lands on the end tag.
            // An empty element leaves the reader on the element, which has no value, and the text
            // stays empty.
            if (reader.HasValue)
            {
                val = reader.ReadContentAsString();

                GuardBl.LogAndAssert(reader.Name == "resolution", "[ParserImpl]: parseResolutionProperty - reader.Name  should be 'resolution' but was {0}", reader.Name);
                GuardBl.LogAndAssert(!reader.IsStartElement(), "[ParserImpl]: parseResolutionProperty - reader.IsStartElement() == false");
            }

            var pv = new ResolutionPropertyValue(val, dimension, null, isDefault, displayName, _driver);
            _enumeratedUnitProperty.AddPropertyValue(pv);
        }

        /// <summary>
        /// Each calibrationProperty element becomes one value of the pending "calibrationProperty"
        /// property. That value's own UnitType receives the element's child properties. The
        /// enclosing unit and pending property are saved, the nested children are parsed with fresh
        /// state, and the saved state is restored. The outer pending property keeps accumulating
        /// sibling calibrationProperty elements.
        /// </summary>
        private void parseCalibrationProperty(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (reader.Name != "calibrationProperty")
            {
                GuardBl.LogAndFail("[ParserImpl]: reader.Name should be 'calibrationProperty' but was {0}", reader.Name);
                return;
            }

            if (_enumeratedUnitProperty == null)
            {
                _enumeratedUnitProperty = new EnumeratedUnitProperty("calibrationProperty", typeof(string));
            }

            var isDefault = readDefaultFlag(reader);

            var id = readName(reader);

            var unit = new UnitType(_driver, "calibrationProperty", id, id);

            var pv = new PropertyValue(id, unit, isDefault, id, _driver);
            _enumeratedUnitProperty.AddPropertyValue(pv);

            var currentUnit = _currentUnit;
            var enumeratedUnitProperty = _enumeratedUnitProperty;

            _currentUnit = unit;
            _enumeratedUnitProperty = null;

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseCalibrationProperty - _enumeratedUnitProperty == null");

            // Every child start element goes to parseProperty, whose assertion expects the name
            // "property". Commits inside the loop attach to the nested unit.
            while (reader.Read() && reader.IsStartElement())
            {
                if (isCommitCondition(_enumeratedUnitProperty, reader))
                {
                    commitEnumeratedProperty();
                }

                parseProperty(reader);
            }

            // The last pending property of the nested children is committed onto the nested unit
            // before the outer state is restored.
            if (_enumeratedUnitProperty != null)
            {
                commitEnumeratedProperty();
            }

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseCalibrationProperty - _enumeratedUnitProperty == null");

            _enumeratedUnitProperty = enumeratedUnitProperty;

            _currentUnit = currentUnit;
        }

        /// <summary>
        /// Uses the same save, nest and restore pattern as parseCalibrationProperty. Here the
        /// nested unit collects fps, fpsRange and resolution children, and other child names are
        /// ignored. When the outer "tvStandard" property is later committed,
        /// commitEnumeratedProperty routes it through TvStandardCorrector.
        /// </summary>
        private void parseTvStandard(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (reader.Name != "tvStandard")
            {
                GuardBl.LogAndFail("[ParserImpl]: reader.Name should be 'TVStandard' but was {0}", reader.Name);
                return;
            }

            if (_enumeratedUnitProperty == null)
            {
                _enumeratedUnitProperty = new EnumeratedUnitProperty("tvStandard", typeof(string));
            }

            var isDefault = readDefaultFlag(reader);
            var id = readName(reader);
            var unit = new UnitType(_driver, "tvStandard", id, id);
            var pv = new PropertyValue(id, unit, isDefault, id, _driver);
            _enumeratedUnitProperty.AddPropertyValue(pv);

            var currentUnit = _currentUnit;
            var enumeratedUnitProperty = _enumeratedUnitProperty;

            _currentUnit = unit;
            _enumeratedUnitProperty = null;

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseTvStandard - _enumeratedUnitProperty == null");

            while (reader.Read() && reader.IsStartElement())
            {
                if (isCommitCondition(_enumeratedUnitProperty, reader))
                {
                    commitEnumeratedProperty();
                }

                switch (reader.Name)
                {
                    case "fps":
                        parseFpsProperty(reader);
                        break;
                    case "fpsRange":
                        parseFpsRangeProperty(reader);
                        break;
                    case "resolution":
                        parseResolutionProperty(reader);
                        break;
                }
            }

            if (_enumeratedUnitProperty != null)
            {
                commitEnumeratedProperty();
            }

            GuardBl.LogAndAssert(_enumeratedUnitProperty == null, "[ParserImpl]: parseTvStandard - _enumeratedUnitProperty == null");

            _enumeratedUnitProperty = enumeratedUnitProperty;

            _currentUnit = currentUnit;
        }

        /// <summary>
        /// Derives the stored name by prefixing the id with the current unit's id, then dispatches
        /// on the id prefix and on xsi:type. An id attribute is required, because StartsWith is
        /// called on it directly.
        /// </summary>
        private void parseProperty(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "property", "[ParserImpl]: parseProperty - reader.Name should be 'property' but was {0}", reader.Name);

            string id = reader.GetAttribute("id"),
                type = reader.GetAttribute("xsi:type"),
                shortName = reader.GetAttribute("name"),
                propertyName = getPropertyName(id),

                // The obsolete property or just Obsolete attribute is not default Property Getter phisical characteristic.
                // This attribute mean - "Your should use CboTvStandart Property for get this info". So we need to check
                // obsolete and remove opsolete parameters from our unitType if it will be obsolete.
                obsoleteAttribute = reader.GetAttribute("obsolete");
            var isObsolete = obsoleteAttribute == "true" || obsoleteAttribute == "1";

            // An obsolete property is still parsed in full below, so that its child content is
            // consumed, and is then removed again by name.
            if (isObsolete)
            {
                Log.Debug("The property with name '" + propertyName + "' is obsolete and will be skipped.");
            }

            if (id.StartsWith(PROPERTY_GROUP_ID_PREFIX))
            {
                parseGroupProperty(reader, propertyName);
                if (isObsolete)
                {
                    _currentUnit.RemProperty(propertyName);
                }
                return;
            }

            // An xsi:type that matches no case adds nothing, but the id/name registration at the
            // end still runs.
            switch (type)
            {
                case PROPERTY_INT_RANGE_TYPE:
                    parsePropertyIntRangeType(reader, propertyName);
                    break;
                case PROPERTY_DOUBLE_RANGE_TYPE:
                    parsePropertyDoubleRangeType(reader, propertyName);
                    break;
                case PROPERTY_INT_TYPE:
                    parseSimpleProperty(reader, propertyName, typeof(int), true);
                    break;
                case PROPERTY_BOOL_TYPE:
                    parseSimpleProperty(reader, propertyName, typeof(bool), false);
                    break;
                case PROPERTY_STRING_TYPE:
                    parseSimpleProperty(reader, propertyName, typeof(string), true);
                    break;
                case PROPERTY_STRING_LIST_TYPE:
                    parseSimpleProperty(reader, propertyName, typeof(string[]), true);
                    break;
                case PROPERTY_INT_ENUM_TYPE:
                    parseEnumProperty(reader, propertyName, typeof(int));
                    break;
                case PROPERTY_STRING_ENUM_TYPE:
                    parseEnumProperty(reader, propertyName, typeof(string));
                    break;
                case PROPERTY_EDITABLE_STRING_TYPE:
                    parseEditableProperty(reader, propertyName, typeof(string));
                    break;
                case PROPERTY_DIRECTORY_PATH_TYPE:
                    parsePropertyDirectoryPathType(reader, propertyName);
                    break;
                case PROPERTY_FILE_PATH_TYPE:
                    parsePropertyFilePathType(reader);
                    break;
            }

            // File path properties are stored under the raw id and all others under the prefixed
            // name. The removal key follows the same rule.
            if (isObsolete)
            {
                _currentUnit.RemProperty(type == PROPERTY_FILE_PATH_TYPE ? id : propertyName);
            }

            AddPropertyIdName(id, shortName, propertyName);
        }

        /// <summary>
        /// Registers the property's short name under its id when a name attribute exists. For an
        /// enumerated property, it also records each value whose display name differs from its
        /// text. For example, 0 displayed as "Off" adds ("0","Off"), while "PAL" displayed as "PAL"
        /// is skipped. Without a short name, the entry is registered only when at least one such
        /// pair exists.
        /// </summary>
        private void AddPropertyIdName(string propertyId, string propertyShortName, string propertyName)
        {
            IdNameDriver idNameRepository;
            if (IdNameDrivers.TryGet(_driver.Name, out idNameRepository))
            {
                var idName = new IdNameProperty(propertyId, propertyShortName);

                if (propertyShortName != null)
                {
                    idNameRepository.Add(propertyId, idName);
                }

                var property = _currentUnit.FindProperty(propertyName) as EnumeratedUnitProperty;
                if (property != null)
                {
                    foreach (var value in property.Values)
                    {
                        if (value.LocalizationKey != value.Value.ToString())
                        {
                            var key = value.Value.ToString();
                            var name = value.LocalizationKey;
                            idName.Add(key, new IdNameValue(key, name));
                        }
                    }

                    if (propertyShortName == null && idName.Count != 0)
                    {
                        idNameRepository.Add(propertyId, idName);
                    }
                }
            }
        }

        /// <summary>
        /// Without a current unit the id is returned unchanged. For example, with unit "cam", id
        /// "gain" becomes "cam/gain".
        /// </summary>
        private string getPropertyName(string propertyId)
        {
            if (_currentUnit != null)
            {
                propertyId = string.Format("{0}{1}{2}", _currentUnit.Id, PROPERTY_NAME_PARENT_UNIT_DELIMETR, propertyId);
            }

            return propertyId;
        }

        /// <summary>
        /// Expects a value element containing min, max and default children, in that order. For
        /// example, 0, 100 and 50 give Range(0, 100) with default 50. The two final ReadEndElement
        /// calls close default and then value, leaving the reader at the property's end tag for
        /// Parse to step over.
        /// </summary>
        private void parsePropertyIntRangeType(XmlReader reader, string propertyName)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.GetAttribute("xsi:type") == PROPERTY_INT_RANGE_TYPE, "[ParserImpl]: parsePropertyIntRangeType - reader.GetAttribute(Terms.Attr.type) == PropertyIntRangeType");
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parsePropertyIntRangeType - _currentUnit != null");

            var property = new UnitProperty(propertyName, typeof(int));

            readPropertyAttributes(reader, property);

            reader.Read();
            reader.ReadStartElement("value");

            reader.ReadStartElement("min");
            var minValue = reader.ReadContentAsInt();
            reader.ReadEndElement();

            reader.ReadStartElement("max");
            var maxValue = reader.ReadContentAsInt();
            reader.ReadEndElement();

            var range = new Range(minValue, maxValue);
            property.SetRange(range);

            reader.ReadStartElement("default");
            property.DefaultValue = reader.ReadContentAsInt();
            reader.ReadEndElement();
            reader.ReadEndElement();
            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// Works the same way as parsePropertyIntRangeType but reads doubles. For example, 0.5, 2.0
        /// and 1.0 give Range(0.5, 2.0) with default 1.0.
        /// </summary>
        private void parsePropertyDoubleRangeType(XmlReader reader, string propertyName)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.GetAttribute("xsi:type") == PROPERTY_DOUBLE_RANGE_TYPE, "[ParserImpl]: parsePropertyDoubleRangeType - reader.GetAttribute(Terms.Attr.type) == PropertyDoubleRangeType");
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parsePropertyDoubleRangeType - _currentUnit != null");

            var property = new UnitProperty(propertyName, typeof(double));

            readPropertyAttributes(reader, property);

            reader.Read();
            reader.ReadStartElement("value");

            reader.ReadStartElement("min");
            var minValue = reader.ReadContentAsDouble();
            reader.ReadEndElement();

            reader.ReadStartElement("max");
            var maxValue = reader.ReadContentAsDouble();
            reader.ReadEndElement();

            var range = new Range(minValue, maxValue);
            property.SetRange(range);

            reader.ReadStartElement("default");
            property.DefaultValue = reader.ReadContentAsDouble();
            reader.ReadEndElement();
            reader.ReadEndElement();

            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// No attributes are read here, so the property gets neither a localization key nor a
        /// read-only flag. Its default is an empty string.
        /// </summary>
        private void parsePropertyDirectoryPathType(XmlReader reader, string propertyName)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.GetAttribute("xsi:type") == PROPERTY_DIRECTORY_PATH_TYPE, "[ParserImpl]: parsePropertyDirectoryPathType - reader.GetAttribute(Terms.Attr.type) == PropertyDirectoryPathType");
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parsePropertyDirectoryPathType - _currentUnit != null");

            var property = new UnitProperty(propertyName, typeof(string))
            {
                IsDirectoryPath = true,
                DefaultValue = string.Empty,
            };
            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// The property is named by the raw id without the unit prefix. parseProperty uses that
        /// same raw id when removing an obsolete file path property.
        /// </summary>
        private void parsePropertyFilePathType(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.GetAttribute("xsi:type") == PROPERTY_FILE_PATH_TYPE, "[ParserImpl]: parsePropertyFilePathType - reader.GetAttribute(Terms.Attr.type) == PropertyFilePathType");
            GuardBl.LogAndAssert(_currentUnit != null, "[ParserImpl]: parsePropertyFilePathType - _currentUnit != null");

            var propertyName = reader.GetAttribute("id");
            var property = new UnitProperty(propertyName, typeof(string))
            {
                IsFilePath = true,
                DefaultValue = string.Empty,
            };

            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// Runs on both the start and the end tag of a unit definition. Each call first stores any
        /// open unit in _units, reporting a duplicate key and keeping the earlier entry. Only a
        /// start tag then opens the next UnitType.
        /// </summary>
        private void parseUnitType(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (_currentUnit != null)
            {
                var key = new UnitTypeKey(_currentUnit);
                if (_units.ContainsKey(key))
                {
                    GuardBl.LogAndFail("[ParserImpl]: parseUnitType - duplicated unit type key {0}", key);
                }
                else
                {
                    _units.Add(key, _currentUnit);
                }

                _currentUnit = null;
            }

            if (reader.IsStartElement())
            {
                var typeName = reader.Name;
                var id = reader.GetAttribute("id");
                var localizationKey = reader.GetAttribute("name");

                _currentUnit = new UnitType(_driver, typeName, id, localizationKey);
            }
        }

        /// <summary>
        /// Only called from parseVisualElement, where _currentUnit is a VisualElementType, so the
        /// cast holds there. The count limits go onto that visual element.
        /// </summary>
        private void parseRectangle(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            uint minCount = 0;
            var maxCount = uint.MaxValue;
            getMinMaxAttributes(reader, ref minCount, ref maxCount);

            var unitType = (VisualElementType)_currentUnit;
            unitType.GeometryElement = "rectangles";
            _currentUnit.MinCount = minCount;
            _currentUnit.MaxCount = maxCount;
        }

        /// <summary>
        /// Leaves each limit unchanged when its attribute is absent. Casting a negative int to uint
        /// wraps in an unchecked context. For example, -1 becomes 4294967295.
        /// </summary>
        private static void getMinMaxAttributes(XmlReader reader, ref uint minCount, ref uint maxCount)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            if (reader.MoveToAttribute("minCount"))
            {
                minCount = (uint)reader.ReadContentAsInt();
                reader.MoveToElement();
            }

            if (reader.MoveToAttribute("maxCount"))
            {
                maxCount = (uint)reader.ReadContentAsInt();
                reader.MoveToElement();
            }

        }

        /// <summary>
        /// For example, minCount="2" without defCount gives default 2, while defCount="3" gives 3.
        /// </summary>
        private static void getMinMaxDefaultAttributes(XmlReader reader, ref uint minCount, ref uint maxCount, ref uint defCount)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            getMinMaxAttributes(reader, ref minCount, ref maxCount);

            // Without a defCount attribute the default equals the minimum just read.
            defCount = minCount;
            if (reader.MoveToAttribute("defCount"))
            {
                defCount = (uint)reader.ReadContentAsInt();
                reader.MoveToElement();
            }
        }

        /// <summary>
        /// Always adds a "type" property, defaulting to "polyline", and adds a "default" property
        /// only when that attribute is present. It also applies the count limits and marks the
        /// geometry as polylines.
        /// </summary>
        private void parsePolyline(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "polylines", "[ParserImpl]: parsePolyline - reader.Name should be polylines but was {0}", reader.Name);
            GuardBl.LogAndAssert(reader.IsStartElement(), "[ParserImpl]: parsePolyline - reader.IsStartElement()");

            uint minCount = 0;
            uint maxCount = uint.MaxValue;
            getMinMaxAttributes(reader, ref minCount, ref maxCount);

            var type = "polyline";
            if (reader.MoveToAttribute("type"))
            {
                type = reader.ReadContentAsString();
                reader.MoveToElement();
            }

            if (reader.MoveToAttribute("default"))
            {
                var dflt = reader.ReadContentAsString();
                reader.MoveToElement();

                _currentUnit.AddProperty(new UnitProperty("default", typeof(string), "default", dflt, true));
            }

            var unitType = (VisualElementType)_currentUnit;
            unitType.GeometryElement = "polylines";

            _currentUnit.MinCount = minCount;
            _currentUnit.MaxCount = maxCount;

            _currentUnit.AddProperty(new UnitProperty("type", typeof(string), "type", type, true));
        }

        /// <summary>
        /// A mask allows at most one instance and is required only when required="true" or "1",
        /// giving MinCount 1, otherwise 0. Width and height default to 0 and are stored as int
        /// properties.
        /// </summary>
        private void parseMask(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "mask", "[ParserImpl]: parseMask - reader.Name should be 'mask' but was {0}", reader.Name);
            GuardBl.LogAndAssert(reader.IsStartElement(), "[ParserImpl]: parseMask - reader.IsStartElement()");

            var required = false;
            if (reader.MoveToAttribute("required"))
            {
                required = reader.ReadContentAsBoolean();
                reader.MoveToElement();
            }
            var height = 0;
            var width = 0;
            if (reader.MoveToAttribute("width"))
            {
                width = reader.ReadContentAsInt();
                reader.MoveToElement();
            }

            if (reader.MoveToAttribute("height"))
            {
                height = reader.ReadContentAsInt();
                reader.MoveToElement();
            }

            var unitType = (VisualElementType)_currentUnit;
            unitType.GeometryElement = "mask";
            _currentUnit.MinCount = (uint) (required ? 1 : 0);
            _currentUnit.MaxCount = 1;

            _currentUnit.AddProperty(new UnitProperty("height", typeof(int), "height", height, true));
            _currentUnit.AddProperty(new UnitProperty("width", typeof(int), "width", width, true));
        }

        /// <summary>
        /// Works like parsePolyline without the type property. It applies count limits, adds an
        /// optional "default" property and marks the geometry as relatedzones.
        /// </summary>
        private void parseRelatedZones(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "relatedzones", "[ParserImpl]: parseRelatedZones - reader.Name should be 'relatedzones' but was {0}", reader.Name);

            uint minCount = 0;
            uint maxCount = uint.MaxValue;
            getMinMaxAttributes(reader, ref minCount, ref maxCount);

            if (reader.MoveToAttribute("default"))
            {
                var dflt = reader.ReadContentAsString();
                reader.MoveToElement();

                _currentUnit.AddProperty(new UnitProperty("default", typeof(string), "default", dflt, true));
            }

            var unitType = (VisualElementType)_currentUnit;
            unitType.GeometryElement = "relatedzones";
            _currentUnit.MinCount = minCount;
            _currentUnit.MaxCount = maxCount;
        }

        /// <summary>
        /// Consumes hue, saturation and value children, each through parseCustomDoubleRange. The
        /// property is named by the raw id, and its default is always the fixed string assigned
        /// below.
        /// </summary>
        private void parseHsvColorRange(XmlReader reader)
        {
            GuardBl.ArgumentNotNull(reader, "reader");
            GuardBl.LogAndAssert(reader.Name == "hsvColorRange", "[ParserImpl]: parseHsvColorRange - reader.Name should be 'hsvColorRange' but was {0}", reader.Name);

            var property = new UnitProperty(reader.GetAttribute("id"), typeof(string));

            while (reader.Read() && reader.IsStartElement())
            {
                Range range;
                switch (reader.Name)
                {
                    case "hue":
                        parseCustomDoubleRange(reader, out range);
                        break;
                    case "saturation":
                        parseCustomDoubleRange(reader, out range);
                        break;
                    case "value":
                        parseCustomDoubleRange(reader, out range);
                        break;
                }
            }

            property.DefaultValue = "0;360;0;1;0;1";

            _currentUnit.AddProperty(property);
        }

        /// <summary>
        /// Expects the children min and then max. ReadElementContentAsDouble moves past each end
        /// tag, so the reader ends on the node after max.
        /// </summary>
        private void parseCustomDoubleRange(XmlReader reader, out Range range)
        {
            GuardBl.ArgumentNotNull(reader, "reader");

            reader.Read();
            GuardBl.LogAndAssert(reader.Name == "min", "[ParserImpl]: parseCustomDoubleRange - reader.Name should be 'min' but was {0}", reader.Name);
            var minValue = reader.ReadElementContentAsDouble();

            GuardBl.LogAndAssert(reader.Name == "max", "[ParserImpl]: parseCustomDoubleRange - reader.Name should be 'max' but was {0}", reader.Name);
            var maxValue = reader.ReadElementContentAsDouble();

            range = new Range(minValue, maxValue);
        }

        /// <summary>
        /// Static, so entries persist across instances and Parse calls. Parse adds and may remove
        /// the entry for its driver, parseModel sets HasGeneric on it, and AddPropertyIdName fills
        /// it with property and value names.
        /// </summary>
        public static IdNameRepo<IdNameDriver> IdNameDrivers = new IdNameRepo<IdNameDriver>();
    }
}
