/*
 * Describes a detector type in the "detector" group. AddProperty sends array properties to a
 * name-keyed set of visual elements, event properties to an ordered list, and everything else to
 * the base property store. The type also carries an obsolete flag, and Input turns the "input"
 * property's default string into an InputType value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
	public class DetectorType : UnitType
	{
		public enum InputType
		{
			Video,
			Audio,
			TargetList,
			HumanBoneTargetList,
			TemperatureMatrix,
			DepthMask,
			// The kinds IpintImpl (047) names: application data of another detector, a local event
			// stream, and the video bands of a multi-sensor camera.
			VmdaVmdc,
			HumanBone,
			FlirSource,
			Normal,
			UseLocalEvents,
			VideoRGB,
			VideoIR,
			VideoThermo
		}

		private readonly Dictionary<string, UnitProperty> _visualElements = new Dictionary<string, UnitProperty>();
		private readonly List<UnitProperty> _events = new List<UnitProperty>();
		private bool _obsolete;

		public DetectorType(Driver driver, string id, string localizationKey, bool obsolete, int index = 0, uint maxCount = uint.MaxValue) : base(driver, "detector", id, localizationKey)
		{
			Index = index;
			MaxCount = maxCount;
			_obsolete = obsolete;
		}

		public override void AddProperty(UnitProperty property)
		{
			GuardBl.ArgumentNotNull(property, "property");

			// The array test runs before the event test, so a property that is both ends up among
			// the visual elements. Events, unlike visual elements, may repeat.
			if (property.IsArray)
			{
				GuardBl.Verify(!_visualElements.ContainsKey(property.Name), "!_properties.ContainsKey({0})", property.Name);
				_visualElements.Add(property.Name, property);
				return;
			}

			if (property.IsEvent)
			{
				_events.Add(property);
				return;
			}

			base.AddProperty(property);
		}

		public string GetLocalization(string localizationKey)
		{
			return DynamicLocalizationManager.Instance.GetLocalizationText(Driver, localizationKey);
		}

		public IEnumerable<UnitProperty> VisualElements
		{
			get { return _visualElements.Values; }
		}

		public IEnumerable<UnitProperty> Events
		{
			get { return _events; }
		}

		public bool IsObsolete
		{
			get { return _obsolete; }
		}

		public InputType Input
		{
			// Enum.Parse is case-sensitive here and also accepts numeric text, so "VideoIR" gives
			// VideoIR and "2" gives TargetList. An unknown name throws.
			get { return (InputType) Enum.Parse(typeof (InputType), FindProperty("input").DefaultValue as string); }
		}
	}
}
