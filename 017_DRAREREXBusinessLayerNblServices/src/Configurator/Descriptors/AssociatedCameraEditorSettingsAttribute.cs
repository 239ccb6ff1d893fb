/*
 * Attribute carrying two flags for the associated-camera editor; the creator passes false and
 * true, and WithCommonDevices defaults to false when omitted.
 */
using System;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class AssociatedCameraEditorSettingsAttribute: Attribute
	{
		public AssociatedCameraEditorSettingsAttribute(bool addNotSelectedItem, bool withCommonDevices = false)
		{
			AddNotSelectedItem = addNotSelectedItem;
			WithCommonDevices = withCommonDevices;
		}

		public bool AddNotSelectedItem { get; }
		public bool WithCommonDevices { get; }
	}
}
