/*
 * Supplies drawing parameters for video camera markers: sizes and center heights for the
 * normal/selected and inclined/non-inclined states, a margin for pinned equipment markers, sector
 * colors and dot images for link lines. Camera state is reduced to one of three keys (alert,
 * armed, not armed). Those keys index both the configurable SectorColor map and the shared
 * LinkLineDashImage table, and a missing key is logged and a fallback returned instead of an
 * exception reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using Axiom.Core;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    [Serializable]
    internal class VideoCameraStyle : IVideoCameraStyle
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VideoCameraStyle>();

        public const string STATE_ARMED = "Armed";
        public const string STATE_NOT_ARMED = "NotArmed";
        public const string STATE_ALERT = "Alert";

        public SizeF NormalInclinedSize { get; set; }
        public SizeF SelectedInclinedSize { get; set;  }
        public SizeF NormalNonInclinedSize  { get; set; }
        public SizeF SelectedNonInclinedSize { get; set;  }

        public Padding PinnedEquipmentMarkerMargin { get; set; }

        public float NormalInclinedStateCenterHeight { get; set; }
        public float SelectedInclinedStateCenterHeight { get; set; }
        public float NormalNonInclinedStateCenterHeight { get; set; }
        public float SelectedNonInclinedStateCenterHeight { get; set; }

        /// <summary>
        /// Starts empty; GetColorForSector looks it up by the STATE_* keys.
        /// </summary>
        public IDictionary<string, Color> SectorColor { get; set; } = new Dictionary<string, Color>();

        /// <summary>
        /// Static, so the three images are loaded from the theme resource group once, when the type
        /// is first used, and are shared by all instances.
        /// </summary>
        public static readonly Dictionary<string, Bitmap> LinkLineDashImage = new Dictionary<string, Bitmap>
        {
            {STATE_NOT_ARMED, LoadBitmap("VideoCamera/dot_green.png")},
            {STATE_ARMED, LoadBitmap("VideoCamera/dot_yellow.png")},
            {STATE_ALERT, LoadBitmap("VideoCamera/dot_orange.png")}
        };

        /// <summary>
        /// Both ISceneEntity members return no material name and an empty size for every entity.
        /// </summary>
        public string GetMaterialName(ISceneEntity entity)
        {
            return null;
        }

        public SizeF GetPreferredSize(ISceneEntity entity)
        {
            return SizeF.Empty;
        }

        public Color GetColorForSector(IVideoCameraMarkerEntity videoCamera)
        {
            var key = getKeyByState(videoCamera.State);

            try
            {
                var color = SectorColor[key];
                // A hovered camera is drawn fully opaque. Otherwise, with video on, alpha drops to
                // 50 of 255, and with video off the configured color is used as is, alpha
                // included.
                if (videoCamera.IsHovered)
                {
                    return Color.FromArgb(255, color);
                }
                return videoCamera.State.IsVideoOn ? Color.FromArgb(50, color) : color;
            }
            catch (KeyNotFoundException)
            {
                Log.Error("'" + key + "' key not found in 'SectorColor' dictionary");
                // The fallback takes the first entry in the dictionary's enumeration order; on an
                // empty map, First throws InvalidOperationException.
                return SectorColor.First().Value;
            }
        }

        public Bitmap GetImageForLinkLine(VideoCameraState videoCameraState)
        {
            var key = getKeyByState(videoCameraState);

            try
            {
                return LinkLineDashImage[key];
            }
            catch (KeyNotFoundException)
            {
                Log.Error("'" + key + "' key not found in 'LinkLineDashImage' dictionary");
                return DefaultImageForLinkLine;
            }
        }

        public static Bitmap DefaultImageForLinkLine => LinkLineDashImage[STATE_NOT_ARMED];

        private static string getKeyByState(VideoCameraState videoCameraState)
        {
            // Alert takes priority, so a state that is both alert and armed maps to STATE_ALERT.
            if (videoCameraState.IsAlert)
            {
                return STATE_ALERT;
            }
            return videoCameraState.IsArmed ? STATE_ARMED : STATE_NOT_ARMED;
        }

        private static Bitmap LoadBitmap(string fileName)
        {
            // The Bitmap is copied before the stream is disposed, because GDI+ expects the stream
            // to stay open for the lifetime of a bitmap built from it.
            using (var stream = ResourceGroupManager.Instance.OpenResource(fileName, "DefaultThemeResourceGroup"))
            using (var source = new Bitmap(stream))
            {
                return new Bitmap(source);
            }
        }
    }
}
