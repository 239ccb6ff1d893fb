/*
 * Represents a source described by an ISceneDescription under a parent detector. It is a media
 * source bound to the camera's access point and archive bindings, and it takes its name and type
 * from the description rather than from the camera.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;

namespace DRAREREX.BusinessLayer.NblServices.MediaSource
{
    internal class VmdaSourceImpl : MediaSourceImpl, IVmdaSource
    {
        private string _unqualifyName;
        private readonly ISceneDescription _vmdaDescriptor;

        public VmdaSourceImpl(ISceneDescription source, IDetector parentDetector, Norvivio.Bl.Domain.Camera camera, IRootContainer root) :
            base(camera.AccessPoint, source.Name, camera.ArchiveBindings, root)
        {
            ParentDetector = parentDetector;
            _vmdaDescriptor = source;
        }

        public VmdaSourceType Type => _vmdaDescriptor.Type;
        public IDetector ParentDetector { get; }

        public override string Name => _vmdaDescriptor.Name;

        /// <summary>
        /// The unqualified form of Name is computed on first access and cached, so later reads
        /// reuse the first result.
        /// </summary>
        public string UnqualifyName => _unqualifyName ?? (_unqualifyName = Root.Unqualify(Name).ToString());
    }
}
