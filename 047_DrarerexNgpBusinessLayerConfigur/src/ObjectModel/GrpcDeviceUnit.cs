/*
 * Translates between a device's JSON configuration and a BoostDeviceConfigLatest object, and keeps
 * a tree of GrpcNodeUnit children in step with it. ParsePacket decodes a UTF-8 JSON packet through
 * parseJsonConfig, parseUnits and parseSettings, and data2DeviceNodes then turns the resulting
 * node configs into node units. MakeMainConfig reads the stored JSON from the config repository
 * and overlays the current parameter values onto it, raising the apply event for each changed
 * group. If no stored JSON is obtained, it builds a fresh document from the config instead.
 * SavingStarted refreshes GrpcNodes and writes their data into the config before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer._New;
using System.ComponentModel;

using System.IO;

using Newtonsoft.Json.Linq;
using garvito.ngp.Common.Logging;
using GuiClient;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// The config type named here is the one SavingStarted and MakeMainConfig cast their
    /// BoostConfig argument to, so a different runtime type makes those casts throw
    /// InvalidCastException.
    /// </summary>
    [NgpApplication("ACFA", "APP_HOST.ACFA", "12", typeof(BoostDeviceConfigLatest))]
    public sealed class GrpcDeviceUnit : DeviceUnit
    {
        /// <summary>
        /// Created by both constructors; its Language is written into the JSON that MakeMainConfig
        /// builds when no stored configuration is available.
        /// </summary>
        public ClientEnvironment clientEnvironment;
        /// <summary>
        /// Raised from compareAndApplySettings with a JSON object {"guid": unit uid, "settings":
        /// [...]} that holds only the settings whose values changed.
        /// </summary>
        public event EventHandler<JsonStringEventArgs> apply;

        public void ApplySettings(JsonStringEventArgs e)
        {
            // Copying to a local means a subscriber removed between the null check and the call
            // cannot make the invocation hit null.
            var handler = apply;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void applyDynamicParams()
        {
        }

        /// <summary>
        /// Hidden from property grids; both accessors read and write the typed collection stored in
        /// Children, so there is no separate field to keep in sync.
        /// </summary>
        [Browsable(false)]
        public IUnitCollection<GrpcNodeUnit> GrpcNodes
        {
            get { return Children.GetUnitCollection<GrpcNodeUnit>(); }
            set { Children.SetUnitCollection(value); }
        }

        public GrpcDeviceUnit(string accessPoint, GuiClient.AdminClientHelper adminHelper, TradingHelper tradingHelper,
            ILicenseRestrictionCheckerInternal licenseRestrictionChecker)
            : base(accessPoint, adminHelper, tradingHelper, licenseRestrictionChecker)
        {
            // Starts enabled, and both constructors do the same so clientEnvironment is never null
            // after construction.
            Enabled = true;
            clientEnvironment = new ClientEnvironment("ACFA");
        }

        public GrpcDeviceUnit(string accessPoint, string driverName, Version version, string vendor, string model,
            string deviceDescription, string login, string password, string firmware,
            string eventChannel, GuiClient.AdminClientHelper adminHelper, TradingHelper tradingHelper,
            ILicenseRestrictionCheckerInternal liceniseRestrictionChecker)
            : base(accessPoint, driverName, version, vendor, model, deviceDescription, login, password, firmware, eventChannel, adminHelper,
                tradingHelper, liceniseRestrictionChecker)
        {
            Enabled = true;
            clientEnvironment = new ClientEnvironment("ACFA");
        }

        public void ResetGrpcDevice()
        {
            Log.Info("Device {0} is going to be reset to repository configuration.", DisplayName);
            // Nodes are cleared first so nothing from the current tree remains when the equipment
            // refresh runs.
            GrpcNodes.Clear();
            doRefreshEquipment(string.Empty);
        }

        public override string GetLauncherID()
        {
            return string.Format("{0}", NgpApplicationUnit.GetNgpLauncher(GetType()));
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // Collects the offers of every child node; the discovered unit's offers are used only
            // when the nodes supply none, e.g. before any nodes exist.
            List<OfferBase> offers = new List<OfferBase>();
            foreach (var node in GrpcNodes)
            {
                offers.AddRange(node.GetOffers());
            }
            if (offers.Count == 0)
            {
                offers.AddRange(_discoveredUnit.GetOffers());
            }
            return OfferBase.ConvertToOffers(offers, _objectName);
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // The base class fills data first; the cast below assumes it is a
            // BoostDeviceConfigLatest.
            base.SavingStarted(ref data);
            BoostDeviceConfigLatest configLatest = (BoostDeviceConfigLatest)data;

       

                // In the racing condition situation
                // GrpcNodes is empty cause of state retrieving.

                if (GrpcNodes.Count != DeviceNodes.Count)
                {
                    // Rebuilds the typed collection from DeviceNodes, keyed by Uid and keeping
                    // only entries that are GrpcNodeUnit, so a partially filled GrpcNodes does not
                    // lose nodes at save time.
                    UnitCollection<GrpcNodeUnit> newCollection = new UnitCollection<GrpcNodeUnit>();
                    foreach (var deviceNode in DeviceNodes)
                    {
                        GrpcNodeUnit driver = deviceNode as GrpcNodeUnit;
                        if (driver != null)
                        {
                            newCollection.Add(driver.Uid, driver);
                        }
                    }
                    GrpcNodes = newCollection;
                }

            // Serializes the node tree into the config, writes the config back through the ref
            // parameter, and clears the restart flag.
            configLatest.deviceNodes.Data = deviceNodes2Data(GrpcNodes);
            data = configLatest;
            IsRestartRequired = false;
            
        }
        /// <summary>
        /// Each parameter is matched against every setting whose "id" equals its Name. The typed
        /// field chosen by the parameter's Type is parsed and compared, and on a difference the
        /// setting is updated in place and queued. Example: an INT parameter with Value "5" against
        /// {"id":"x","valueInt32":3} sets valueInt32 to 5 and adds that setting to changed. The
        /// field for that type is expected to be present in the setting, and a Value that fails to
        /// parse throws.
        /// </summary>
        private JArray compareAndApplySettings(DetectorParams[] detectorParams, JArray settings, string uid)
        {
            JArray changed = new JArray();
            foreach (DetectorParams pp in detectorParams)
            {
                foreach (JObject setting in settings)
                {
                    JToken setId = setting.SelectToken("id");
                    if (setId != null && pp.Name == setId.Value<string>())
                    {
                        switch (pp.Type)
                        {
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.BOOL:
                                // bool.Parse accepts "True" or "false" in any letter case and
                                // throws on anything else.
                                if (setting["valueBool"].Value<bool>() != bool.Parse(pp.Value))
                                {
                                    setting["valueBool"] = bool.Parse(pp.Value);
                                    changed.Add(setting);
                                }
                                break;
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.DOUBLE:
                                // The invariant culture makes "2.5" parse as 2.5 whatever the
                                // machine's locale is.
                                if (setting["valueDouble"].Value<double>() != double.Parse(pp.Value, System.Globalization.CultureInfo.InvariantCulture))
                                {
                                    setting["valueDouble"] = double.Parse(pp.Value, System.Globalization.CultureInfo.InvariantCulture);
                                    changed.Add(setting);
                                }
                                break;
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.INT:
                                if (setting["valueInt32"].Value<int>() != int.Parse(pp.Value))
                                {
                                    setting["valueInt32"] = int.Parse(pp.Value);
                                    changed.Add(setting);
                                }
                                break;
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.STRING:
                                if (setting["valueString"].Value<string>() != pp.Value)
                                {
                                    setting["valueString"] = pp.Value;
                                    changed.Add(setting);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The event fires at most once per call and carries only the changed settings, tagged
            // with this unit's uid.
            if (changed.Count != 0)
            {
                JObject obj = new JObject();
                obj.Add("guid", uid);
                obj.Add("settings", changed);
                JsonStringEventArgs args = new JsonStringEventArgs()
                {
                    jsonString = obj.ToString()
                };
                ApplySettings(args);
            }
            // The same array is returned. Because its items were edited in place, the caller's
            // enclosing JObject already holds the new values.
            return settings;
        }
        /// <summary>
        /// Recursive counterpart to the top-level overlay in MakeMainConfig. It applies a node's
        /// public parameters to its "settings", then descends into child JSON units whose guid
        /// matches the extended uid path.
        /// </summary>
        private void applySettings(DeviceNodeConfig dnc, JObject unit, string uid)
        {
           

            JArray settings = unit["settings"] as JArray;
            if (settings != null)
            {
                settings = compareAndApplySettings(dnc.publicParams.Data, settings, uid);
            }
            JArray children = unit.SelectToken("units") as JArray;
            if (children != null)
            {
                foreach (var child in dnc.children.Data)
                {
                    // Uids form a slash path. For example, uid "ACFA.12" and child Uid 4 give
                    // "ACFA.12/4", and that child's own children extend it further.
                    string childUid = uid + "/" + child.Uid;
                    foreach (JObject unitChild in children)
                    {
                        if (unitChild["guid"].Value<string>() == childUid)
                        {
                            applySettings(child, unitChild, childUid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Produces the JSON sent as the main configuration. It prefers the stored document with
        /// current values overlaid, so fields this class does not model are kept. Only when nothing
        /// is fetched does it build a minimal document from the config.
        /// </summary>
        protected override SMainConfig MakeMainConfig(BoostConfig data)
        {
     
            bool isComplete = false;
            string json = string.Empty;
            BoostDeviceConfigLatest configLatest = (BoostDeviceConfigLatest)data;
            // Loops until the fetch succeeds or fails with an error other than XRetry. Any other
            // error ends the loop with json still empty, which leads to the fallback build below.
            while (!isComplete)
            {
                AdminHelper.ConfigRepository.ExecuteMethod(
                   (repo) =>
                   {
                       SConfigPacket dt = repo.GetConfigPart(_serviceName.ToCosName(), 1);

                       // Records the revision of the fetched packet for later use by the unit.
                       _currRevision = dt.Version;
                       Log.Info("_currRevision: {0}", _currRevision.Id);

                       json = System.Text.Encoding.UTF8.GetString(new MemoryStream(dt.Main.Data).ToArray());
                       isComplete = true;
                   },
                    (e) =>
                    {
                        // Returning without setting isComplete repeats the fetch, so a repository
                        // that keeps answering XRetry keeps this loop running.
                        if (e is garvito.ru.InfraServer._New.ConfigRepository_package.XRetry) return;
                        isComplete = true;
                    });
            }

            if (!String.IsNullOrEmpty(json))
            {
                JObject changedConfiguration = JObject.Parse(json);
                // The top-level uid is "ACFA." plus the display id, e.g. displayId 12 gives
                // "ACFA.12", and child paths hang off it.
                string uid = "ACFA." + configLatest.displayId.ToString();

                JArray settings = changedConfiguration["settings"] as JArray;
                if (settings != null)
                {
                    settings = compareAndApplySettings(configLatest.deviceParams.Data, settings, uid);
                }
                JArray children = changedConfiguration.SelectToken("units") as JArray;
                if (children != null)
                {
                    foreach (var child in configLatest.deviceNodes.Data)
                    {
                        string childUid = uid + "/" + child.Uid;
                        foreach (JObject unitChild in children)
                        {
                            if (unitChild["guid"].Value<string>() == childUid)
                            {
                                applySettings(child, unitChild, childUid);
                            }
                        }
                    }
                }
                // The stored document, now carrying the overlaid values, is serialized back to
                // UTF-8 bytes.
                return new SMainConfig("text/xml", "utf-8", System.Text.Encoding.UTF8.GetBytes(changedConfiguration.ToString()));
            }
                

                // Fallback document built only from the config: id, unit_uid, connection info,
                // language, model, plus units and settings when present.
                JObject jsonConfiguration = new JObject();
                jsonConfiguration.Add("id", ShortName);
                jsonConfiguration.Add("unit_uid", "ACFA." + ShortName);
                // Produces "address:port:login:password", the same colon layout that
                // parseJsonConfig splits back into four parts.
                var connectionInfo = configLatest.ip_address + ":" + configLatest.ip_port.ToString() + ":" + configLatest.Login + ":" +
                                     configLatest.Password;
                jsonConfiguration.Add("driverConnectionInfo", connectionInfo);
                jsonConfiguration.Add("language", clientEnvironment.Language);

                JObject modelTag = new JObject();
                modelTag.Add("brand", configLatest.Vendor);
                modelTag.Add("model", configLatest.Model);
                modelTag.Add("firmware", configLatest.Firmware);
                jsonConfiguration.Add("model", modelTag);

                JArray unitsArray = new JArray();
                foreach (var child in configLatest.deviceNodes.Data)
                {
                    JObject childObject = new JObject();
                    childObject.Add("id", child.deviceNodeId);
                    // The guid here is deviceNodeId, a dot, then the node's numeric id, which is
                    // the form data2DeviceNodes later splits on the last dot.
                    childObject.Add("guid", child.deviceNodeId + "." + child.id);

                    unitsArray.Add(childObject);
                }

                JArray settingsArray = new JArray();
                foreach (var param in configLatest.deviceParams.Data)
                {
                    JObject paramObject = new JObject();
                    paramObject.Add("id", param.Name);
                    // Every parameter is written as valueString whatever its Type, so parsing this
                    // document again yields STRING parameters only.
                    paramObject.Add("valueString", param.Value);
                    settingsArray.Add(paramObject);
                }

                // Empty arrays are left out rather than written as [], and parseSettings and
                // parseUnits treat a missing array as empty.
                if (settingsArray.Count > 0)
                    jsonConfiguration.Add("settings", settingsArray);

                if (unitsArray.Count > 0)
                    jsonConfiguration.Add("units", unitsArray);

                return new SMainConfig("text/xml", "utf-8", System.Text.Encoding.UTF8.GetBytes(jsonConfiguration.ToString()));
        }

        /// <summary>
        /// Builds a config from packet JSON with fixed event channel, blocking flag and version.
        /// Only fields present in the JSON are copied in; the rest keep their defaults.
        /// </summary>
        private BoostDeviceConfigLatest parseJsonConfig(JObject conf)
        {
            BoostDeviceConfigLatest bConfig = new BoostDeviceConfigLatest();
            bConfig.EventChannel = "EventChannel.1/EventConsumer";
            bConfig.BlockingConfiguration = true;
            bConfig.Version = "3.0.0";
            JToken id = conf.SelectToken("id");
            if (id != null)
            {
                // uint.Parse throws if "id" is not a non-negative integer that fits in a uint.
                bConfig.displayId = uint.Parse(id.Value<string>());

            }
            // The "model" object must exist, since SelectToken is called on it directly;
            // DriverName is set only when a brand is present.
            JToken vendor = conf["model"].SelectToken("brand");
            if (vendor != null)
            {
                bConfig.DriverName = "ACFA";
                bConfig.Vendor = vendor.Value<string>();
            }
            JToken model = conf["model"].SelectToken("model");
            if (model != null)
            {
                bConfig.Model = model.Value<string>();
            }
            JToken firmware = conf["model"].SelectToken("firmware");
            if (firmware != null)
            {
                bConfig.Firmware = firmware.Value<string>();
            }

            JToken uri = conf.SelectToken("driverConnectionInfo");
            if (uri != null)
            {
                string[] bits = uri.Value<string>().Split(':');
                if (bits != null && bits.Length >= 4)
                {
                    bConfig.IPAddress = (!String.IsNullOrEmpty(bits[0])) ? bits[0] : "0.0.0.0";
                    // int.Parse throws on a non-numeric port, which aborts the whole parse.
                    bConfig.IPPort = int.Parse(bits[1]);
                    bConfig.Login = bits[2];
                    bConfig.Password = bits[3];
                }
            }

            List<DetectorParams> signals = parseSettings(conf["settings"] as JArray);
            bConfig.deviceParams.count = signals.Count;
            bConfig.deviceParams.Data = signals.ToArray();

            List<DeviceNodeConfig> devicenodes = parseUnits(conf["units"] as JArray);
            bConfig.deviceNodes.count = devicenodes.Count;
            bConfig.deviceNodes.Data = devicenodes.ToArray();

            return bConfig;
        }

        /// <summary>
        /// Recursively converts a JSON "units" array into node configs, keeping the array's order.
        /// Every node starts enabled.
        /// </summary>
        private List<DeviceNodeConfig> parseUnits(JArray units)
        {
            List<DeviceNodeConfig> devicenode = new List<DeviceNodeConfig>();
            if (units == null || units.Count == 0)
            {
                return devicenode;
            }
            uint index = 0;
            foreach (var unit in units)
            {
                DeviceNodeConfig cnf = new DeviceNodeConfig();

                cnf.Enabled = true;
                // The id is the node's position within its own array. Each recursive call restarts
                // at 0, so siblings get 0, 1, 2 and so on.
                cnf.id = index++;

                JToken id = unit.SelectToken("guid");
                if (id != null)
                {
                    cnf.deviceNodeId = id.Value<string>();
                }
                JToken name = unit.SelectToken("friendlyName");
                if (name != null)
                {
                    cnf.FriendlyName = name.Value<string>();
                }

                List<Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams> publicParams = parseSettings(unit["settings"] as JArray);
                cnf.publicParams.count = publicParams.Count;
                cnf.publicParams.Data = publicParams.ToArray();
                // children is assigned only when the unit has a "units" array, so leaf nodes keep
                // the default children value.
                JArray innerunits = unit["units"] as JArray;
                if (innerunits != null)
                {
                    cnf.children.Data = parseUnits(innerunits).ToArray();
                }
                devicenode.Add(cnf);
            }
            return devicenode;

        }
        /// <summary>
        /// Converts a JSON "settings" array into parameters. A missing or empty array yields an
        /// empty list, never null.
        /// </summary>
        private List<DetectorParams> parseSettings(JArray settings)
        {
            List<DetectorParams> given = new List<DetectorParams>();
            if (settings == null || settings.Count == 0)
            {
                return given;
            }
            foreach (var setting in settings)
            {
                // A setting with no recognised value field stays a STRING parameter with an empty
                // name and value unless "id" is given.
                DetectorParams param = new DetectorParams(String.Empty, DetectorParams.typeEnum.STRING, string.Empty, true);

                JToken id = setting.SelectToken("id");
                if (id != null)
                {
                    param.Name = id.Value<string>();
                }

                JToken valueString = setting.SelectToken("valueString");
                JToken valueInt = setting.SelectToken("valueInt32");
                JToken valueDouble = setting.SelectToken("valueDouble");
                JToken valueBool = setting.SelectToken("valueBool");
                // Only the first field found in the order string, int, double, bool decides the
                // type. Whatever the type, Value keeps the token's text form for later parsing.
                if (valueString != null)
                {
                    param.Type = DetectorParams.typeEnum.STRING;
                    param.Value = valueString.Value<string>();
                }
                else if (valueInt != null)
                {
                    param.Type = DetectorParams.typeEnum.INT;
                    param.Value = valueInt.Value<string>();
                }
                else if (valueDouble != null)
                {
                    param.Type = DetectorParams.typeEnum.DOUBLE;
                    param.Value = valueDouble.Value<string>();
                }
                else if (valueBool != null)
                {
                    param.Type = DetectorParams.typeEnum.BOOL;
                    param.Value = valueBool.Value<string>();
                }

                // Settings without "readonly" keep the true passed to the constructor above.
                JToken isReadOnly = setting.SelectToken("readonly");
                if (isReadOnly != null)
                {
                    param.isReadOnly = isReadOnly.Value<bool>();
                }
                given.Add(param);
            }
            return given;
        }
        /// <summary>
        /// Wraps one parameter as a typed property holding a single value taken from the
        /// parameter's text.
        /// </summary>
        private Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.EnumeratedUnitProperty craeteProperty(DetectorParams p, Type t)
        {
            Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.EnumeratedUnitProperty prop = 
                new Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.EnumeratedUnitProperty(p.Name, t);
            prop.AddPropertyValue(new Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo.PropertyValue(p.Value));
            return prop;
        }

        /// <summary>
        /// Builds node units from node configs. The type id is taken from each deviceNodeId,
        /// matched against the available node types, and used to create the node, set its
        /// parameters and recurse into its children.
        /// </summary>
        protected override void data2DeviceNodes(List<DeviceNodeType> types, IUnitCollection<DeviceNodeUnit> units, IEnumerable<DeviceNodeConfig> configs, BaseUnit parent)
        {
            foreach (var config in configs)
            {
                string unitType = config.deviceNodeId;
                // Takes the text after the last "/" and stops at the first dot. For example,
                // "ACFA.12/Camera.3" gives "Camera", and with no "/" at all LastIndexOf returns -1
                // so the scan starts at index 0.
                unitType = new string(config.deviceNodeId.Skip(config.deviceNodeId.LastIndexOf("/") + 1).TakeWhile(x => x != '.').ToArray());

                // Find returns null when no type id matches, which sends the config to the log
                // branch below.
                DeviceNodeType curType = types.Find((t) => t.Id == unitType);
                if (curType != null)
                {
                    foreach (var pp in config.publicParams.Data)
                    {
                        switch (pp.Type)
                        {
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.BOOL:
                                // Properties are added to the shared type object in types, so
                                // every config of that type adds its parameters to the same type.
                                curType.AddProperty(craeteProperty(pp, typeof(bool)));
                                break;
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.DOUBLE:
                                curType.AddProperty(craeteProperty(pp, typeof(double)));
                                break;
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.INT:
                                curType.AddProperty(craeteProperty(pp, typeof(int)));
                                break;
                            case Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.DetectorParams.typeEnum.STRING:
                                curType.AddProperty(craeteProperty(pp, typeof(string)));
                                break;
                            default:
                                break;
                        }
                    }
                    // The numeric uid is the text after the last dot, e.g. "Camera.3" gives 3.
                    // uint.Parse throws if that suffix is not a non-negative integer.
                    uint uid = uint.Parse(config.deviceNodeId.Substring(config.deviceNodeId.LastIndexOf('.') + 1));
                    GrpcNodeUnit node = new GrpcNodeUnit(this, parent, curType, uid)
                    {
                        DisplayName = config.FriendlyName,
                        Enabled = config.Enabled
                    };

                    // Parameters are applied before children are built, and the node is added to
                    // units only after its subtree is complete.
                    updatePublicParams(node, config.publicParams.Data);

                    // Children are resolved against the child types of the matched type, not
                    // against the top-level list.
                    data2DeviceNodes(curType.Children, node.ChildNodes, config.children.Data, node);
                    node.Events.Add("NodeEvent", config.deviceNodeId);
                    units.Add(node.Uid, node);
                }
                else
                {
                    // An unmatched config is skipped along with its whole subtree.
                    Log.Info("Find device node type {0} failed", config.deviceNodeId);
                }
            }
        }
        /// <summary>
        /// Decodes the packet body as UTF-8 JSON into data, then copies the meta config and, when
        /// that bit of Mask is set, the meta offers.
        /// </summary>
        protected override void ParsePacket(SConfigPacket packet, ref BoostConfig data, ref SMetaConfig metaConfig, ref SOffer[] metaOffers)
        {
            using (MemoryStream ms = new MemoryStream(packet.Main.Data))
            {
                string jsonConfig = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                JObject conf = parseJSON<JObject>(JObject.Parse, jsonConfig);
                // On unparseable JSON the method returns early, so data, metaConfig and metaOffers
                // all keep the values the caller passed in.
                if (conf == null) return;
                data = parseJsonConfig(conf);
            }

            metaConfig = packet.Meta;
            if ((packet.Mask & 8) > 0)
                metaOffers = packet.MetaOffers;
        }
        /// <summary>
        /// Runs the given parser and turns any exception into a logged error that includes the raw
        /// text, returning null so callers only need a null check.
        /// </summary>
        private static T parseJSON<T>(Func<string, T> parseAction, string jsonConfig) where T : class
        {
            T conf = null;
            try
            {
                conf = parseAction(jsonConfig);
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't parse json: {0}", jsonConfig);
            }
            return conf;
        }
    }
}
