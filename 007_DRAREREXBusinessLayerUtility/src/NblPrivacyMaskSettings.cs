using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Settings;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Settings NBL privacy masks
    /// </summary>
    public class NblPrivacyMaskSettings : INblPrivacyMaskSettings
    {
        /// <summary>
        /// See <see cref="DRAREREX.BusinessLayer.Contracts.Configuration.Camera.IPrivacyMaskSettings.CameraName"/>
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// See <see cref="INblPrivacyMaskSettings.Masks"/>
        /// </summary>
        public Dictionary<string, List<PointF>> Masks { get; set; }
        /// <summary>
        /// See <see cref="INblPrivacyMaskSettings.PrivacyMaskType"/>
        /// </summary>
        public GDPRSettings.Types.EPrivacyMaskType PrivacyMaskType { get; set; }
        
        /// <summary>
        /// See <see cref="INblPrivacyMaskSettings.Clone"/>
        /// </summary>
        public IPrivacyMaskSettings Clone()
        {
            // The copy gets its own Masks dictionary and point lists, so changes to either do not
            // show in the other.
            return new NblPrivacyMaskSettings(this);
        }

        private void initializeSettings(string cameraName, Dictionary<string, List<PointF>> masksDictionary, GDPRSettings.Types.EPrivacyMaskType maskType)
        {
            CameraName = cameraName;
            Masks = masksDictionary;
            PrivacyMaskType = maskType;
        }

        /// <summary>
        /// Makes NblPrivacyMaskSettings
        /// </summary>
        public NblPrivacyMaskSettings(Camera camera)
        {
            CameraName = camera.AccessPoint;
            Masks = new Dictionary<string, List<PointF>>();
            PrivacyMaskType = SecurityPermissionChecker.GetPrivacyMaskType();
            // Fewer than three points cannot form a polygon, so such masks and null entries are
            // skipped. The mask Id is the dictionary key.
            if (!camera.PrivacyMask.Any()) return;
            camera.PrivacyMask.ForEach(privacyMask =>
            {
                if (privacyMask == null || (privacyMask.Value?.Value?.Points?.Count ?? 0) < 3) return;
                List<PointF> points = privacyMask.Value.Value.Points.Select(p => new PointF((float)p.X, (float)p.Y))
                    .ToList();
                Masks[privacyMask.Id] = points;
            });
        }

        /// <summary>
        /// Makes NblPrivacyMaskSettings
        /// </summary>
        public NblPrivacyMaskSettings(string cameraName)
        {
            initializeSettings(cameraName, new Dictionary<string, List<PointF>>(), SecurityPermissionChecker.GetPrivacyMaskType());
        }

        /// <summary>
        /// Makes NblPrivacyMaskSettings
        /// </summary>
        public NblPrivacyMaskSettings(INblPrivacyMaskSettings settings)
        {
            initializeSettings(settings.CameraName,
                settings.Masks?.ToDictionary(kv => kv.Key, kv => kv.Value?.ToList(), settings.Masks.Comparer),
                settings.PrivacyMaskType);
        }

        /// <summary>
        /// Compares settings
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is NblPrivacyMaskSettings settings))
                return false;

            // The dictionaries are compared by keys and point lists, so copies with separate
            // dictionaries can be equal. The per-value loop relies on both dictionaries listing their
            // values in the same order. PrivacyMaskType is not compared, although GetHashCode
            // includes it.
            bool result = Equals(settings.CameraName, CameraName) && (ReferenceEquals(settings.Masks, Masks)
                || settings.Masks != null && Masks != null && settings.Masks.Keys.CollectionEquals(Masks.Keys));
            if (result && !ReferenceEquals(settings.Masks, Masks))
            {
                var dictionariesIterator = settings.Masks.Values.GetEnumerator();
                var collectionsIterator = Masks.Values.GetEnumerator();
                while (dictionariesIterator.MoveNext() && collectionsIterator.MoveNext())
                {
                    if (dictionariesIterator.Current.CollectionEquals(collectionsIterator.Current))
                        continue;
                    return false;
                }
            }

            return result;
        }

        /// <summary>
        /// See <see cref="Contracts.Configuration.Camera.IPrivacyMaskSettings"/>
        /// </summary>
        public override int GetHashCode()
        {
            // The seed 23 is hashed with the name, then the mask type.
            return HashCodeUtility.Hash(HashCodeUtility.Hash(23, CameraName), PrivacyMaskType);
        }

        /// <summary>
        /// Создает IPrivacyMaskSettings без каких либо обрезающих прямоугольников и масок;
        /// </summary>
        public static IPrivacyMaskSettings Empty()
        {
            // The empty string as the camera name marks settings with no masks.
            return new NblPrivacyMaskSettings(string.Empty);
        }
    }
}
