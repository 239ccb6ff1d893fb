/*
 * Wraps one video channel's VideoConfig so a property grid can show and edit it as categorized
 * properties. Codec, resolution and TV standard write through to that VideoConfig and store an
 * empty entry as "*"; the image settings are clamped to 0..100. Codec, resolution, TV standard,
 * the image settings, PatrolMode and PatrolTimeout call the onChange handler given to the
 * constructor; EnablePTZ does not. PTZ and patrol values are held in this object, and EnablePTZ
 * checks the discovered "ptz_count" when discovery data is present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Drawing.Design;

namespace MMSS_CONF_GUI
{
    public class VideoChannelProperties
    {
        /// <summary>
        /// The constructor replaces this with the conf it is given; setters write into that same
        /// object, so the caller's VideoConfig sees every edit.
        /// </summary>
        VideoConfig _config = new VideoConfig();

        /// <summary>
        /// Upper bound of the image-setting clamp; the lower bound is 0.
        /// </summary>
        private const int rangemax = 100;
        private int _index;
        /// <summary>
        /// May be null; the drop-down editors read it for choices, and EnablePTZ reads it for
        /// "ptz_count".
        /// </summary>
        private IDictionary<string, Object> _discovered;
        /// <summary>
        /// Called with this object and null arguments; setters call it without a null check, so a
        /// handler must be supplied.
        /// </summary>
        private EventHandler _onChange;

        [Browsable(false)]
        public VideoConfig Config
        {
            get { return this._config; }
        }

        [Browsable(false)]
        public IDictionary<string, Object> Discovered
        {
            get { return this._discovered; }
        }

        public VideoChannelProperties(int index, VideoConfig conf, bool ptz, bool patrolMode,
            int patrolTimeout, IDictionary<string, Object> discovered, EventHandler onChange) {
            _index = index;
            _config = conf;
            _discovered = discovered;
            _onChange = onChange;

            _enablePTZ = ptz;
            _patrolMode = patrolMode;
            _patrolTimeout = patrolTimeout;
        }

        [Category("General")]
        [Description("Index of the video channel at Axis device")]
        public int Index
        {
            get { return this._index; }
        }

        [Category("General")]
        [Description("Enable this video channel")]
        public bool Enabled
        {
            // Always reports true and ignores assignments, so the grid shows the channel as
            // enabled with no way to turn it off.
            get { return true; }
            set { }
        }

        [Category("Image")]
        [Description("Video codec for this channel")]
        [Editor(typeof(CodecEditor), typeof(UITypeEditor))]
        public string Codec
        {
            get { return _config.codec; }
            set
            {
                // Only a different value is written and notified. Clearing a cell that already
                // holds "*" still passes this test, because "" differs from "*"; it stores "*"
                // again and fires onChange.
                if (value != _config.codec)
                {
                    // An empty entry is stored as "*", the same default VideoConfig starts with.
                    if (value != "")
                        _config.codec = value;
                    else
                        _config.codec = "*";
                    _onChange(this, null);
                }
            }
        }

        [Category("Image")]
        [Description("What video resolution " +
            "should be used for this channel")]
        [Editor(typeof(ResolutionEditor), typeof(UITypeEditor))]
        public string Resolution
        {
            get { return this._config.resolution; }
            set
            {
                if (value != this._config.resolution)
                {
                    // Same rule as Codec: an empty entry becomes "*".
                    if (value != "")
                        this._config.resolution = value;
                    else
                        this._config.resolution = "*";
                    _onChange(this, null);
                }
            }
        }

        [Category("Image")]
        [Description("Video signal standard")]
        [Editor(typeof(TvStandardEditor), typeof(UITypeEditor))]
        public string TvStandard
        {
            get { return this._config.tv_standard; }
            set
            {
                if (value != this._config.tv_standard)
                {
                    // Same rule as Codec: an empty entry becomes "*".
                    if (value != "")
                        this._config.tv_standard = value;
                    else
                        this._config.tv_standard = "*";
                    _onChange(this, null);
                }
            }
        }

        [Category("Grab settings")]
        [Description("Image brightness")]
        public int Brightness
        {
            get { return this._config.brightness; }
            set
            {
                // Clamped to 0..100, so 150 stores 100 and -5 stores 0. Unlike the string
                // properties, onChange fires even when the stored value does not change.
                this._config.brightness = Math.Min(Math.Max(value, 0),
                                                        rangemax);
                _onChange(this, null);
            }
        }

        [Category("Grab settings")]
        [Description("Image contrast")]
        public int Contrast
        {
            get { return this._config.contrast; }
            set
            {
                this._config.contrast = Math.Min(Math.Max(value, 0),
                                                        rangemax);
                _onChange(this, null);
            }
        }

        [Category("Grab settings")]
        [Description("Image hue")]
        public int Hue
        {
            get { return this._config.hue; }
            set
            {
                this._config.hue = Math.Min(Math.Max(value, 0),
                                                        rangemax);
                _onChange(this, null);
            }
        }

        [Category("Grab settings")]
        [Description("Image saturation")]
        public int Saturation
        {
            get { return this._config.saturation; }
            set
            {
                this._config.saturation = Math.Min(Math.Max(value, 0),
                                                        rangemax);
                _onChange(this, null);
            }
        }

        [Category("Grab settings")]
        [Description("Image sharpness")]
        public int Sharpness
        {
            get { return this._config.sharpness; }
            set
            {
                this._config.sharpness = Math.Min(Math.Max(value, 0),
                                                        rangemax);
                _onChange(this, null);
            }
        }

        [Category("Grab settings")]
        [Description("Rotate/flip image to XX degrees")]
        public string Rotation
        {
            // Read-only, so the grid shows the configured rotation but offers no way to edit it.
            get { return this._config.rotation; }
        }

	/// <summary>
	/// These three values live only in this object, not in the wrapped VideoConfig, so changes to
	/// them are visible only through these properties.
	/// </summary>
	private bool _enablePTZ;
	private bool _patrolMode;
	private int _patrolTimeout;

	[Category("PTZ")]
	[Description("Enable PTZ control")]
	public bool EnablePTZ
	{
		get {
			// When discovery data is present, this reports false unless "ptz_count" is above zero;
			// without discovery data it returns the stored flag. The cast needs "ptz_count" to
			// exist and to hold a boxed int.
			return _enablePTZ && (_discovered == null || (int)_discovered["ptz_count"] > 0);
		}
		set {
			// A device that reports zero PTZ units forces the flag to false whatever is assigned.
			// This setter does not call onChange.
			if ((_discovered != null) && ((int)_discovered["ptz_count"] == 0)) {
				_enablePTZ = false;
			} else {
				_enablePTZ = value;
			}
		}
	}

	[Category("PTZ")]
	[Description("PTZ mode")]
	public bool PatrolMode {
		get {
			return _patrolMode;
		}
		set {
			_patrolMode = value;
			_onChange(this, null);
		}
	}

	[Category("PTZ")]
	[Description("Patrol timeout")]
	public int PatrolTimeout {
		get {
			return _patrolTimeout;
		}
		set {
			// Any new value, including 0, is stored, and onChange fires only when the value
			// differs from the current one.
			if (value != _patrolTimeout) {
				if (value != 0)
					_patrolTimeout = value;
				else
					_patrolTimeout = 0;
				_onChange(this, null);
			}
		}
	}

    }
}
