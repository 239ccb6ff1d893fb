/*
 * Presents one AudioStreaming object as an IMicrophone, taking its identity, access and enabled
 * state from the wrapped object. Activation is kept in a local flag. The flag is seeded from the
 * object and then updated by a subscription to the root's activation watch. That subscription
 * lives in a CompositeDisposable, which also decides IsDisposed. While AudioData is set the
 * microphone is busy and its PlayState shows through. Clearing AudioData, directly or through
 * Dispose, raises AudioSourceChanged.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.Common;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
    internal class MicrophoneImpl : MediaSourceImpl, IMicrophone
    {
        public event EventHandler DisplayNameChanged;

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();
        private readonly AudioStreaming _mic;
        private bool _isActivated;
        private AudioData _audioData;

        public MicrophoneImpl(AudioStreaming mic, IEnumerable<ArchiveBinding> bindings, IRootContainer root, string parentComponentName) :
            base(mic.AccessPoint, (string)mic.AccessPoint, bindings, root)
        {
            _mic = mic;
            Identity = new ComponentIdentity(ComponentType.Microphone, mic.AccessPoint, mic.DisplayId, mic.DisplayName);
            ParentComponentName = parentComponentName;
            // Name comes from the base and is the access point string, so NodeName is the parent
            // part of that parsed object name.
            NodeName = ObjectName.Parse(Name).ObjectParent;
            // The field is set directly rather than through the property, so construction raises
            // no IsActivatedChanged.
            _isActivated = mic.IsActivated;
            // Each value from the watch goes through the IsActivated setter, which raises
            // IsActivatedChanged only when the value actually differs from the current flag.
            _cleanup.Add(root.ObjectActivatedService.Watch(mic.AccessPoint, mic.IsActivated).Subscribe(isActivated => IsActivated = isActivated));
            if (NgpVersion.Is460Branch(root))
            {
                // The flag already holds this value, so this raises nothing unless the watch
                // subscription changed the flag in between; in that case it resets the flag to the
                // object's value and raises the event.
                IsActivated = mic.IsActivated;
            }
        }

        public event EventHandler IsActivatedChanged;
        public event EventHandler AudioSourceChanged;

        public string NodeName { get; }

        public ComponentType Type => ComponentType.Microphone;

        /// <summary>
        /// An activated microphone reports healthy and any other one reports disabled.
        /// </summary>
        public ComponentState State => IsActivated ? ComponentState.ComponentHealthy : ComponentState.Disabled;

        public string ParentComponentName { get; }

        public string DisplayName => Identity.DisplayName;

        public DisplayId DisplayId => Identity.DisplayId;

        public string DisplayIdWithName => Identity.DisplayIdWithName;

        public bool Enabled => _mic.Enabled;

        public bool IsActivated
        {
            get => _isActivated;
            private set
            {
                // A repeated value is ignored, so subscribers see only real transitions.
                if (_isActivated == value)
                    return;

                _isActivated = value;
                IsActivatedChanged.Call(this);
            }
        }

        public AudioData AudioData
        {
            get => _audioData;
            set
            {
                // This is reference equality, so a different AudioData object with equal contents
                // still counts as a change and raises AudioSourceChanged.
                if (ReferenceEquals(_audioData, value))
                    return;
                _audioData = value;
                AudioSourceChanged.Call(this);
            }
        }

        /// <summary>
        /// With no audio source the microphone reports Stopped.
        /// </summary>
        public PlayState PlayState => _audioData?.PlayState ?? PlayState.Stopped;

        public bool IsBusy => _audioData != null;

        public EMicrophoneAccess Access => _mic.MicrophoneAccess;

        public IComponentIdentity Identity { get; }

        public bool IsDisposed => _cleanup.IsDisposed;

        /// <summary>The server changes a role's permissions through the security configuration, not through the microphone.</summary>
        public void SetRolePermissions(Guid roleId, Guid[] permissionIds, string[] parameters) => throw new NotSupportedException();

        public void DisposeAudioSource()
        {
            // Returning early keeps AudioSourceChanged from firing when there is no source to
            // clear.
            if (_audioData == null)
                return;
            AudioData = null;
        }

        public void Dispose()
        {
            // IsDisposed reads the CompositeDisposable, so a second Dispose returns here. The
            // audio source is cleared, raising its event, before the activation subscription is
            // torn down.
            if (IsDisposed)
                return;
            DisposeAudioSource();
            _cleanup.Dispose();
        }
    }
}
