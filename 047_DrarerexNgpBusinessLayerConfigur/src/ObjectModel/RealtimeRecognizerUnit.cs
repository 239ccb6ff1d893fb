/*
 * Manages the realtime recognizer application's settings as three separate lists of camera names:
 * LPR, face and neuro-object. The Add and Remove methods edit these lists and mark the unit dirty.
 * On save, SavingStarted writes the unqualified names into the shared RealtimeRecognizerConfig and
 * hands that object back as the data to store. On load, LoadFinished qualifies the stored names
 * and replaces the list contents. applyDynamicParams publishes each origin as an indexed string
 * parameter, reading from _config, which SavingStarted fills, rather than from the list fields.
 * The face and LPR counts also decide which licensed features are requested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using ConfiguratorInterface;

using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;

using omg.org.CORBA;
using omg.org.CosTrading;

using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using SLicensedFeature = garvito.ru.InfraServer.SLicensedFeature;
using garvito.ru.InfraServer.StructuredConfig;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplication("RealtimeRecognizer", "AppHost.Asip", typeof(RealtimeRecognizerConfig))]
    public sealed class RealtimeRecognizerUnit : NgpApplicationUnit
    {
        
        #region Constants

        /// <summary>
        /// Group-path formats for the per-origin dynamic parameters. {0} is the zero-based position
        /// of the origin within its own list, so the second LPR origin becomes
        /// lpr_video_origins/lpr_source_1.
        /// </summary>
        public const string LPR_VIDEO_ORIGINS_GROUP_FORMAT = "lpr_video_origins/lpr_source_{0}";
        public const string FACE_VIDEO_ORIGINS_GROUP_FORMAT = "face_video_origins/face_source_{0}";
        public const string NEURO_VIDEO_ORIGINS_GROUP_FORMAT = "neuro_object_video_origins/neuro_object_source_{0}";

        #endregion

        #region Fields

        /// <summary>
        /// One config object is reused across saves. SavingStarted overwrites its three origin
        /// vectors and its database connection each time, then returns this same instance.
        /// </summary>
        private readonly RealtimeRecognizerConfig _config = new RealtimeRecognizerConfig();
        /// <summary>
        /// Names here are held in qualified form; they are unqualified only when written into
        /// _config and qualified again on load.
        /// </summary>
        private readonly List<string> _lprCameras = new List<string>();
        private readonly List<string> _faceCameras = new List<string>();
        private readonly List<string> _neuroObjectCameras = new List<string>();

        #endregion

        #region c-tors

        public RealtimeRecognizerUnit(string accessPoint, GuiClient.AdminClientHelper adminHelper) : base(false, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            // Load runs from the constructor after the base initialization, so loading happens
            // while the unit is being built.
            Load();
        }

        #endregion

        #region Public Methods

        public override string GetLauncherID()
        {
            return "APP_HOST.Asip";
        }

        public void AddLPRCamera(string cameraName)
        {
            // A duplicate name is ignored: the list stays the same, Enabled is not touched and the
            // unit is not marked dirty. Adding a new camera also enables the application.
            if (!_lprCameras.Contains(cameraName))
            {
                _lprCameras.Add(cameraName);
                Enabled = true;
                SetDirty();
            }
        }

        public void AddFaceCamera(string cameraName)
        {
            if (!_faceCameras.Contains(cameraName))
            {
                _faceCameras.Add(cameraName);
                Enabled = true;
                SetDirty();
            }
        }

        public void AddNeuroObjectCamera(string cameraName)
        {
            if (!_neuroObjectCameras.Contains(cameraName))
            {
                _neuroObjectCameras.Add(cameraName);
                Enabled = true;
                SetDirty();
            }
        }

        public void RemoveLPRCamera(string cameraName)
        {
            // List.Remove returns false for an absent name, so removing an unknown camera changes
            // nothing. A successful removal still sets Enabled to true, even when the list becomes
            // empty.
            if (_lprCameras.Remove(cameraName))
            {
                SetDirty();
                Enabled = true;
            }
        }

        public void RemoveFaceCamera(string cameraName)
        {
            if (_faceCameras.Remove(cameraName))
            {
                SetDirty();
                Enabled = true;
            }
        }

        public void RemoveNeuroObjectCamera(string cameraName)
        {
            if (_neuroObjectCameras.Remove(cameraName))
            {
                SetDirty();
                Enabled = true;
            }
        }

        #endregion

        [Browsable(false)]
        public IEnumerable<string> LPRCameras
        {
            // Returns a copy, so callers can't change the internal list through the returned
            // enumeration.
            get { return new List<string>(_lprCameras); }
        }

        [Browsable(false)]
        public IEnumerable<string> FaceCameras
        {
            get { return new List<string>(_faceCameras); }
        }
        #region Private/protected Methods

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // The application publishes exactly one offer, built from a fresh RealtimeRecognizer
            // and the service name.
            return new[] { OfferBase.ConvertToOffer(new RealtimeRecognizer(), _serviceName) };
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // One buffer is reused for all three lists, and the Clear calls keep names from one
            // list out of the next. Each BoostVector gets its own array from ToArray, so the later
            // clears don't alter it.
            var origins = new List<string>();
            _lprCameras.ToList().ForEach(l => origins.Add(NamesConverter.Unqualify(l)));
            _config.Cfg.LPRVideoOrigins = new BoostVector<string>(origins.ToArray());

            origins.Clear();
            _faceCameras.ToList().ForEach(f => origins.Add(NamesConverter.Unqualify(f)));
            _config.Cfg.FaceVideoOrigins = new BoostVector<string>(origins.ToArray());

            origins.Clear();
            _neuroObjectCameras.ToList().ForEach(f => origins.Add(NamesConverter.Unqualify(f)));
            _config.Cfg.NeuroObjectVideoOrigins = new BoostVector<string>(origins.ToArray());

            // The database connection is replaced with a new default DbConnection on every save.
            _config.Cfg.Postgres = new DbConnection();

            // The out-parameter receives the shared _config instance itself.
            data = _config;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // The cast throws if the data is not a RealtimeRecognizerConfig. Each list is cleared
            // before it is refilled, so repeated loads replace the contents instead of appending.
            var d = (RealtimeRecognizerConfig)data;
            _lprCameras.Clear();
            _lprCameras.AddRange(d.Cfg.LPRVideoOrigins.Data.Select(s => NamesConverter.Qualify(s)));

            _faceCameras.Clear();
            _faceCameras.AddRange(d.Cfg.FaceVideoOrigins.Data.Select(s => NamesConverter.Qualify(s)));

            _neuroObjectCameras.Clear();
            _neuroObjectCameras.AddRange(d.Cfg.NeuroObjectVideoOrigins.Data.Select(s => NamesConverter.Qualify(s)));
        }

        protected override SLicensedFeature[] getLicensedFeatures()
        {
            var ret = new List<SLicensedFeature>();

            // A feature is requested only for a non-empty list, with the camera count as its
            // amount. For example, 3 face cameras and no LPR cameras yield only FaceRealtime with
            // 3. Neuro-object cameras add no feature.
            if (_faceCameras.Count > 0)
                ret.Add(new SLicensedFeature("FaceRealtime", _faceCameras.Count));

            if (_lprCameras.Count > 0)
                ret.Add(new SLicensedFeature("LPRRealtime", _lprCameras.Count));

            return ret.ToArray();
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            // Weight 1/1: the application counts as one whole unit on its launcher.
            num = 1;
            den = 1;
        }

        protected override void applyDynamicParams()
        {
            // A disabled application sends no dynamic parameters at all.
            if (!Enabled)
                return;

            var paramsList = new List<_Property>();
            // count restarts at 0 for each group, so indices are per list. Two LPR origins and one
            // face origin give lpr_source_0, lpr_source_1 and face_source_0.
            int count = 0;
            foreach (string lpr in _config.Cfg.LPRVideoOrigins.Data)
            {
                paramsList.Add(new _Property(string.Format(LPR_VIDEO_ORIGINS_GROUP_FORMAT, count), new Any(new DrarerexParam("string", lpr))));
                count++;
            }
            count = 0;
            foreach (string face in _config.Cfg.FaceVideoOrigins.Data)
            {
                paramsList.Add(new _Property(string.Format(FACE_VIDEO_ORIGINS_GROUP_FORMAT, count), new Any(new DrarerexParam("string", face))));
                count++;
            }
            count = 0;
            foreach (string nor in _config.Cfg.NeuroObjectVideoOrigins.Data)
            {
                paramsList.Add(new _Property(string.Format(NEURO_VIDEO_ORIGINS_GROUP_FORMAT, count), new Any(new DrarerexParam("string", nor))));
                count++;
            }

            SendToConfigurable(paramsList.ToArray(), true);
        }

        #endregion
    }
}
