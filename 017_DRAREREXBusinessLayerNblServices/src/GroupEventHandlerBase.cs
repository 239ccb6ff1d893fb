/*
 * Base for handlers that receive archive group events through .NET Remoting. The constructor
 * publishes each instance with RemotingServices.Marshal, the virtual event methods do nothing
 * unless overridden, and Dispose disconnects the instance and drops the iterator.
 */
using garvito.ngp.BusinessLayer;
using garvito.ru.MMSS;
using System.Runtime.Remoting;
using System;

namespace DRAREREX.BusinessLayer.NblServices
{
    public abstract class GroupEventHandlerBase : MarshalByRefObject, GroupEventHandler
    {
        protected IArchiveIterator m_archiveIterator;

        public GroupEventHandlerBase(IArchiveIterator archiveIterator)
        {
            m_archiveIterator = archiveIterator;
            RemotingServices.Marshal(this);
        }

		public virtual void OnBreakpoint()
		{
		}

        public virtual void OnSourceDestroyed(int index)
        {
        }

        public virtual void Dispose()
        {
            RemotingServices.Disconnect(this);
            m_archiveIterator = null;
        }
    }
}
