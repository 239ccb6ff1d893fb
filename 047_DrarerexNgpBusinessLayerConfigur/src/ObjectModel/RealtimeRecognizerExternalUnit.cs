/*
 * Configures an external real-time recognizer application. Connection settings, list parameters
 * and the recognizer type live in _config.Cfg, while camera names are kept separately in _cameras.
 * LoadFinished merges the stored video origins into _cameras in qualified form and adopts the
 * loaded config. SavingStarted writes the cameras back into VideoOrigins in unqualified form
 * before handing over _config. The camera count drives the licensed features, and
 * applyDynamicParams sends each stored video origin as a numbered property when the unit is
 * enabled.
 */
using garvito.ngp.Common;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using ConfiguratorInterface;
using garvito.ngp.Common.Config;
using omg.org.CORBA;
using omg.org.CosTrading;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using SLicensedFeature = garvito.ru.InfraServer.SLicensedFeature;
using garvito.ru.InfraServer.StructuredConfig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplication("RealtimeRecognizerExternal", "AppHost.Asip", typeof(RealtimeRecognizerExternalConfig))]
    public sealed class RealtimeRecognizerExternalUnit : NgpApplicationUnit
    {
        private RealtimeRecognizerExternalConfig _config = new RealtimeRecognizerExternalConfig();
        private List<string> _cameras = new List<string>();

        public RealtimeRecognizerExternalUnit(string accessPoint, GuiClient.AdminClientHelper adminHelper, bool isCreating = false)
            : base(false, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            // An existing unit is loaded. A new unit skips loading and receives a fresh GUID
            // ListId through the setter, which also marks it dirty when the value differs.
            if (!isCreating)
            {
                this.Load();
            }
            else
            {
                this.ListId = System.Guid.NewGuid().ToString();
            }
        }

        public void AddCamera(string cameraName)
        {
            // Duplicates are ignored by exact string match. Loaded entries are in qualified form,
            // so a name in another form counts as a new camera. Adding a camera also enables the
            // unit.
            if (!_cameras.Contains(cameraName))
            {
                _cameras.Add(cameraName);
                Enabled = true;
                SetDirty();
            }
        }

        public void RemoveCamera(string cameraName)
        {
            // Remove returns false for an unknown name, so nothing changes in that case. A
            // successful removal enables the unit even when the list becomes empty.
            if (_cameras.Remove(cameraName))
            {
                SetDirty();
                Enabled = true;
            }
        }

        [Browsable(false)]
        public IEnumerable<string> Cameras => new List<string>(_cameras);

        /// <summary>
        /// These connection and list setters write straight into _config.Cfg and mark the unit
        /// dirty on change, but raise no property-change notification.
        /// </summary>
        [Browsable(false)]
        public string Address
        {
            get { return _config.Cfg.Address; }
            set
            {
                if (_config.Cfg.Address != value)
                {
                    _config.Cfg.Address = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public string Port
        {
            get { return _config.Cfg.Port; }
            set
            {
                if (_config.Cfg.Port != value)
                {
                    _config.Cfg.Port = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public string Login
        {
            get { return _config.Cfg.Login; }
            set
            {
                if (_config.Cfg.Login != value)
                {
                    _config.Cfg.Login = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public string Password
        {
            get { return _config.Cfg.Password; }
            set
            {
                if (_config.Cfg.Password != value)
                {
                    _config.Cfg.Password = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public string ListName
        {
            get { return _config.Cfg.ListName; }
            set
            {
                if (_config.Cfg.ListName != value)
                {
                    _config.Cfg.ListName = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public string ListId
        {
            get { return _config.Cfg.ListId; }
            set
            {
                if (_config.Cfg.ListId != value)
                {
                    _config.Cfg.ListId = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public double ListMinimalScore
        {
            get { return _config.Cfg.ListMinimalScore; }
            set
            {
                // Uses a plain != comparison, so assigning NaN always counts as a change.
                if (_config.Cfg.ListMinimalScore != value)
                {
                    _config.Cfg.ListMinimalScore = value;
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public RecognizerExternalType RecognizerType => _config.Cfg.RecognizerType;

        /// <summary>
        /// For example, index 0 gives "videoOrigins/source_0".
        /// </summary>
        private static string VIDEO_ORIGINS_GROUP_FORMAT = "videoOrigins/source_{0}";

        public override string GetLauncherID()
        {
            return "APP_HOST.Asip";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // A single offer carries the recognizer type's name.
            return new[] { OfferBase.ConvertToOffer(new RealtimeRecognizerExternal(_config.Cfg.RecognizerType.ToString()), _serviceName) };
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            List<string> origins = new List<string>();
            // Order is kept; each camera is stored unqualified.
            _cameras.ToList().ForEach(l => origins.Add(NamesConverter.Unqualify(l)));
            _config.Cfg.VideoOrigins = new BoostVector<string>(origins.ToArray());

            data = (BoostConfig)_config;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // data is cast and dereferenced without a null check, so a loaded config is expected.
            var cfg = (RealtimeRecognizerExternalConfig)data;
            // Merges into _cameras rather than replacing it, so cameras added earlier stay and
            // duplicates are skipped.
            foreach (var l in cfg.Cfg.VideoOrigins.Data)
            {
                string q = NamesConverter.Qualify(l);
                if (!_cameras.Contains(q))
                    _cameras.Add(q);
            }
            _config = cfg;
        }

        protected override SLicensedFeature[] getLicensedFeatures()
        {
            List<SLicensedFeature> res = new List<SLicensedFeature>();
            // With no cameras, no features are requested. FaceRealtime with 4 cameras requests
            // both features with a count of 4; other types request none.
            if (_cameras.Count > 0)
            {
                switch (_config.Cfg.RecognizerType)
                {
                    case RecognizerExternalType.FaceRealtime:
                        res.Add(new SLicensedFeature(@"FaceRealtimeExternal", _cameras.Count));
                        res.Add(new SLicensedFeature(@"FaceRealtimeExternal_facecubeplus", _cameras.Count));
                        break;
                }
            }
            return res.ToArray();
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            num = 1;
            den = 1;
        }

        protected override void applyDynamicParams()
        {
            // A disabled unit sends nothing.
            if (!Enabled)
                return;

            List<_Property> props = new List<_Property>();
            int index = 0;
            // Reads VideoOrigins as last set by SavingStarted or LoadFinished, so camera edits
            // since then are not included.
            foreach (string c in _config.Cfg.VideoOrigins.Data)
            {
                props.Add(new _Property(String.Format(VIDEO_ORIGINS_GROUP_FORMAT, index),
                    new Any(new DrarerexParam(@"string", c))));
                ++index;
            }

            this.SendToConfigurable(props.ToArray(), true);
        }
    }
}
