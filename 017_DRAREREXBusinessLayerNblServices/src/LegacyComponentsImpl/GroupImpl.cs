/*
 * Adapts remote group objects to IGroup. ArchiveGroupWrap creates an archive group on a Monitor
 * and forwards each call through a null-conditional access. After Destroy, calls become no-ops,
 * and the getters return false or null. JitterGroupWrap only holds a given jitter group and
 * destroys it on request.
 */
using garvito.ru.MMSS.MonitorR;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class ArchiveGroupWrap : IGroup
    {
        private readonly Monitor _monitor;
        private ArchiveGroup _group;

        public ArchiveGroupWrap(Monitor monitor, bool multithreaded)
        {
            _monitor = monitor;
            _group = _monitor.CreateArchiveGroup(multithreaded);
        }

        public bool IsReverse { get { return _group?.IsReverse() ?? false; } }

        public Monitor Parent { get { return _group?.Parent; } }

        public void AddByObjref(ConnectByObjref[] cs)
        {
            _group?.AddByObjref(cs);
        }

        public void AddByStorageEP(ConnectByStorageEP[] cs)
        {
            _group?.AddByStorageEP(cs);
        }

        public void Advance()
        {
            _group?.Advance();
        }

        public void Destroy()
        {
            _group?.Destroy();
            // Clearing the reference is what turns later calls into no-ops.
            _group = null;
        }

        public int AddBreakpoint(string timestamp, GroupEventHandlerBase handlerBreakpoint)
        {
            // 0 stands for no breakpoint and matches the id check in RemoveBreakpoint.
            return _group?.AddBreakpoint(timestamp, handlerBreakpoint) ?? 0;
        }

        public void RemoveBreakpoint(int id)
        {
            // Id 0 is never sent to the group, so callers may pass an unset id.
            if (id != 0)
            {
                _group?.RemoveBreakpoint(id);
            }
        }

        public void SetPlaybackSpeed(short speedMul, short speedDiv)
        {
            _group?.SetPlaybackSpeed(speedMul, speedDiv);
        }

        public void Disconnect(int portIndex)
        {
            _group?.RemovePort(portIndex);
        }

        public void ResetPlayback(DRAREREX.BusinessLayer.Contracts.Domain.Archive.EPlayModeFlags mode, PortEndpointSetting[] settings)
        {
            _group?.ResetPlayback((int)mode, settings);
        }
    }

    internal class JitterGroupWrap : IGroup
    {
        public JitterGroup Group { get; }

        public JitterGroupWrap(JitterGroup group)
        {
            Group = group;
        }

        public void Destroy()
        {
            // Calls Destroy on the held group directly and keeps the reference.
            Group.Destroy();
        }
    }
}
