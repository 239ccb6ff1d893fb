/*
 * Wraps a video encoder application's EncoderConfig as an editable unit. Each property writes
 * straight into that config object, and it raises a change notification and marks the unit dirty
 * only when the value actually differs. LoadFinished replaces the config with the loaded data, and
 * SavingStarted hands the same object back to be saved. The source stored in the config also
 * drives the unit's single dependency and the single video offer it publishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using omg.org.CosNaming;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using ConfiguratorInterface;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	[NgpApplication("VideoEncoder", "APP_HOST.Encoder", typeof(MMSS_CONF_GUI.EncoderConfig))]
	public sealed class AdaptiveStreamUnit : NgpApplicationUnit
	{
		private MMSS_CONF_GUI.EncoderConfig _config = new MMSS_CONF_GUI.EncoderConfig();
		private string _origin = String.Empty;

		/// <summary>
		/// When isCreation is false, the unit loads its stored settings and ignores the source
		/// argument. Otherwise the source is assigned through the Source property, so it is stored
		/// in unqualified form.
		/// </summary>
		public AdaptiveStreamUnit(string accessPoint, string origin, string source, GuiClient.AdminClientHelper adminHelper, bool isCreation = false)
			: base(isCreation, accessPoint, adminHelper)
		{
			_origin = origin;

			if (!isCreation)
			{
				Load();
				return;
			}
			
			Source = source;
		}

		#region Properties 

		/// <summary>
		/// Both display names are hidden and always read as empty, and any assignment to them is
		/// discarded.
		/// </summary>
		[Browsable(false)]
		public override string DisplayName 
		{
			get
			{
				return String.Empty;
			}

			set
			{}
		}

		[Browsable(false)]
		public override string DisplayNameShort
		{
			get
			{
				return String.Empty;
			}

			set
			{ }
		}

		[Browsable(false)]
		public override bool Enabled
		{
			get { return base.Enabled; }

			set { base.Enabled = value; }
		}

		[Browsable(false)]
		public string Origin
		{
			get { return _origin; }
			set 
			{
				// Origin is kept in qualified form. Source, by contrast, is stored unqualified in
				// the config and qualified again on read, so each setter compares values in their
				// stored form.
				value = NamesConverter.Qualify(value);
				if (_origin != value)
				{
					_origin = value;
					OnPropertyChanged("Origin");
					SetDirty();
				}
			}
		}

		[Browsable(false)]
		public string Source
		{
			get { return NamesConverter.Qualify(_config.source); }
			set 
			{
				value = NamesConverter.Unqualify(value);
				if (_config.source != value)
				{
					_config.source = value;
					OnPropertyChanged("Source");
					SetDirty(); 
				}
			}
		}

		[LocalizedCategory("Category_BasicSettings")]
		[LocalizedDisplayName("AdaptiveStreamUnit_HorizontalResolution")]
		[LocalizedDescription("AdaptiveStreamUnit_HorizontalResolutionDescription")]
		public short Width
		{
			get { return _config.width; }
			set
			{
				if (_config.width != value)
				{
					_config.width = value;
					OnPropertyChanged("Width");
					SetDirty();
				}
			}
		}

		[LocalizedCategory("Category_BasicSettings")]
		[LocalizedDisplayName("AdaptiveStreamUnit_VerticalResolution")]
		[LocalizedDescription("AdaptiveStreamUnit_VerticalResolutionDescription")]
		public short Height
		{
			get { return _config.height; } 
			set
			{
				if (_config.height != value)
				{
					_config.height = value;
					OnPropertyChanged("Height");
					SetDirty();
				}
			}
		}


		#endregion Properties

		#region Protected Methods

		internal override void LoadFinished(BoostConfig data, garvito.ru.InfraServer._New.SMetaConfig metaConfig, IEnumerable<garvito.ru.InfraServer._New.SOffer> metaOffers)
		{
			// A null result falls back to a fresh EncoderConfig, so the property getters never
			// read from a null config.
			_config = data != null ? (MMSS_CONF_GUI.EncoderConfig)data : new MMSS_CONF_GUI.EncoderConfig();
		}

		protected override string GetEventChannel()
		{
			return String.Empty;
		}

		internal override void SavingStarted(ref BoostConfig data)
		{
			// Saving uses the live config object that the property setters modified.
			data = _config;
		}

		protected override NameComponent[][] getDependencies()
		{
			// The only dependency is the source object, with its access point cleared, converted
			// to a naming-service name.
			return new[] { ObjectName.Parse(_config.source).ReplaceAccessPoint(String.Empty).ToCosName() };
		}

		protected override IEnumerable<garvito.ru.InfraServer._New.SOffer> getOffers()
		{
			// Publishes one "video" VideoSource offer that pairs the qualified origin with the
			// source exactly as stored in the config.
			return OfferBase.ConvertToOffers(new List<OfferBase>
			{
				new Offers.VideoSource("video", true, _origin, _config.source), 
			}, _objectName.ReplaceAccessPoint(String.Empty));
		}

		protected override void getApplicationWeightPerLauncher(out int num, out int den)
		{
			// The weight is expressed as the fraction num/den, which here is 1/32.
			num = 1;
			den = 32;
		}

		#endregion Protected Methods
	}
}
