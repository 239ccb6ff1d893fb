/*
 * Stores device and detector type descriptions parsed from XML, and answers lookups by driver,
 * version and model or detector name. RegisterDeviceInfo hands an XML reader to
 * DeviceInfo.ParserImpl, passing this instance as that parser's constructor argument. Each
 * registered DeviceType is appended to a list and is also entered into a dictionary once per
 * model. Detectors live in a separate dictionary guarded by their own lock. Device lookups widen
 * step by step from an exact key to any driver, logging a warning at each fallback.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser
{
    public class DeviceInfoRepository : IDeviceInfoRepository, IUnitTypeRegistry
    {
        private readonly XmlReaderSettings _readerSettings;
        /// <summary>
        /// A default-constructed Version (0.0). GetDetectorType treats a null version, or one equal
        /// to this, as a request for the highest registered driver version.
        /// </summary>
        private readonly Version MAX_VERSION = new Version();

        private readonly List<DeviceInfo.DeviceType> _devices = new List<DeviceType>();
        /// <summary>
        /// Keyed by driver and model name, so one DeviceType appears here once for each of its
        /// models.
        /// </summary>
        private readonly Dictionary<DeviceInfo.DeviceTypeKey, DeviceInfo.DeviceType> _models = new Dictionary<DeviceTypeKey, DeviceType>();
        private readonly Dictionary<DeviceInfo.DetectorTypeKey, DeviceInfo.DetectorType> _detectors = new Dictionary<DetectorTypeKey, DetectorType>();
        /// <summary>
        /// Two locks are used: _lockDetectors guards _detectors, and _lock guards _devices and
        /// _models during registration.
        /// </summary>
        private object _lockDetectors = new object();
        private object _lock = new object();

        public DeviceInfoRepository()
        {
            // Whitespace and comments are dropped and no validation runs, so the parser sees only
            // elements, attributes and text.
            _readerSettings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Document,
                IgnoreWhitespace = true,
                IgnoreComments = true,
                ValidationType = ValidationType.None
            };
        }

        public void RegisterDeviceInfo(Stream xmlStream)
        {
            using (var reader = XmlReader.Create(xmlStream, _readerSettings))
            {
                // The parser receives this repository, which also implements IUnitTypeRegistry, as
                // its constructor argument.
                var parser = new DeviceInfo.ParserImpl(this);
                parser.Parse(reader);
            }
        }

        public DeviceType GetDeviceType(string driverName, Version ver, string model)
        {
            DeviceType type;
            _models.TryGetValue(new DeviceTypeKey(driverName, ver, model), out type);
            // The exact match is returned only when its entry for this model is not marked
            // obsolete. Otherwise the search widens to every registered type.
            if (type != null && !type.Models.Find(m => m.Name == model).IsObsolete)
            {
                return type;
            }
            // Candidates of any driver and version that list the model as non-obsolete. If there
            // are none, obsolete entries are accepted with a warning. If there are none at all,
            // null is returned.
            var variants = _models.Values.Where(dt => dt.Models.Exists(m => m.Name.Equals(model) && !m.IsObsolete));
            if (variants.Count() == 0)
            {
                variants = _models.Values.Where(dt => dt.Models.Exists(m => m.Name.Equals(model)));
                if (variants.Count() == 0)
                {
                    Log.Warn("DeviceType '{0}.v{1}/{2}' - not found.", driverName, ver, model);
                    return null;
                }
                else
                {
                    Log.Warn("DeviceType '{0}.v{1}/{2}' - found only in obsolete models.", driverName, ver, model);
                }
            }

            // Prefers a candidate from the requested driver and ignores its version.
            type = variants.Where(dt => dt.Driver.Name.Equals(driverName)).FirstOrDefault();

            if (type == null)
            {
                // With no candidate from that driver, an obsolete entry of the model whose Vendor
                // equals the driver name wins. Failing that, the first candidate from another
                // driver is taken.
                var obsolete = _models.Values.Where(dt => dt.Models.Exists(m => m.Name.Equals(model) && m.Vendor.Equals(driverName) && m.IsObsolete)).FirstOrDefault();
                if (obsolete == null)
                {
                    type = variants.First();
                    Log.Warn("Device model {0} found in {1} other repos but expected driver was {2}. Probably configuration is corrupted. Return driver {3}", model, variants.Count(), driverName, type.Driver.Name);
                }
                else
                {
                    Log.Warn("Return obsolete DeviceType '{0}.v{1}/{2}'", driverName, ver, model);
                    type = obsolete;
                }
            }
            return type;
        }

        public DetectorType GetDetectorType(string driverName, Version ver, string name)
        {
            DetectorType type = null;
            // A null version is keyed as MAX_VERSION, so the key can still be built and shown in
            // the not-found message.
            var key = new DetectorTypeKey(driverName, ver ?? MAX_VERSION, name);

            lock (_lockDetectors)
            {
                // With an explicit version the lookup is an exact key match. Otherwise every
                // detector is scanned by id and driver name.
                if (ver != null && MAX_VERSION != ver)
                {
                    _detectors.TryGetValue(key, out type);
                }
                else
                {
                    foreach (var detType in _detectors.Values)
                    {
                        if (detType.Id == name && detType.Driver.Name == driverName)
                        {
                            // Keeps the match with the highest driver version. For example,
                            // versions 1.0, 2.1 and 1.5 yield the 2.1 entry.
                            if (type == null || type.Driver.Version < detType.Driver.Version)
                            {
                                type = detType;
                            }
                        }
                    }
                }
            }

            if (type == null)
            {
                // Unlike GetDeviceType, a failed detector lookup throws instead of returning null.
                throw new NotFoundException(string.Format("DetectorType \"{0}\" - not found.", key));
            }
            else
            {
                return type;
            }

        }

        public IEnumerable<DetectorType> DetectorTypes
        {
            get
            {
                var res = Enumerable.Empty<DetectorType>();

                lock (_lockDetectors)
                {
                    // Dictionary.Values is a live view, not a copy, so the lock covers only taking
                    // the reference.
                    res = _detectors.Values;
                }

                return res;
            }
        }

        public IEnumerable<DeviceType> DeviceTypes
        {
            get { return _devices; }
        }

        public void Register(DeviceType device)
        {
            lock (_lock)
            {
                GuardBl.ArgumentNotNull(device, "device");
                _devices.Add(device);
                foreach (var model in device.Models)
                {
                    var key = new DeviceTypeKey(device.Driver, model.Name);
                    // A later device with the same driver and model name replaces the earlier one
                    // here, while both stay in _devices.
                    if (_models.ContainsKey(key))
                    {
                        _models[key] = device;
                    }
                    else
                    {
                        _models.Add(key, device);
                    }
                }
            }
        }

        public void Register(DetectorType detector)
        {
            var key = new DetectorTypeKey(detector);

            lock (_lockDetectors)
            {
                // Dictionary.Add throws on a duplicate key, so each detector key can be registered
                // only once.
                _detectors.Add(key, detector);
            }
        }
    }
}
