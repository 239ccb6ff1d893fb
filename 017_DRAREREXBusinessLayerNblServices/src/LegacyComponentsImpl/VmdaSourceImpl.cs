/*
 * Describes a scene-description stream attached to a camera as a media source. The base receives
 * the camera's access point and archive bindings together with the stream name, and the stream's
 * mimetype picks its VmdaSourceType.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using garvito.ngp.BusinessLayer;
using System;
using System.Collections.Generic;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
	internal class VmdaSourceImpl : MediaSourceImpl, IVmdaSource
	{
		private readonly VmdaSourceType _type;
		private readonly INblSceneDescription _vmdaDescriptor;

		/// <summary>
		/// Always empty for this source kind.
		/// </summary>
		public string SupplierServiceName { get { return string.Empty; } }

		public VmdaSourceType Type { get { return _type; } }

		public string ParentDetector { get; }

		public override string Name { get { return _vmdaDescriptor.Name; } }

		public VmdaSourceImpl(
			INblSceneDescription source,
			string parentDetector,
			Norvivio.Bl.Domain.Camera camera,
			IRootContainer root)
			: base(camera.AccessPoint, source.Name, camera.ArchiveBindings, root)
		{
			ParentDetector = parentDetector;
			_vmdaDescriptor = source;
			// The lookup is an exact, case-sensitive match; any other mimetype throws
			// ArgumentOutOfRangeException carrying the stream name.
			if (!_mimetypes.TryGetValue(source.Mimetype, out _type))
				throw new ArgumentOutOfRangeException("type", source.Name, "unknown enumeration value");
		}

		private static readonly Dictionary<string, VmdaSourceType> _mimetypes =
			new Dictionary<string, VmdaSourceType>
			{
				{ "application/vmda", VmdaSourceType.Vmda },
				{ "application/volume", VmdaSourceType.Volume },
				{ "application/humanBone", VmdaSourceType.HumanBone },
				{ "application/mask", VmdaSourceType.Mask },
				{ "application/temperatureMatrix", VmdaSourceType.Temperature },
				{ "application/depthMask", VmdaSourceType.DepthMask }
			};
	}
}
