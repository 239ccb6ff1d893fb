using System.Collections.Generic;

namespace DRAREREX.Application.LogRotateService
{
    /// <summary>
    /// The actions run around a log operation: before it, then after it. Both lists start empty, so
    /// a service without such actions runs none.
    /// </summary>
    public class Cmd
    {
        public List<ICmdAction> before = new List<ICmdAction>();
        public List<ICmdAction> after = new List<ICmdAction>();
    }

    /// <summary>
    /// The actions around rewriting a service's log settings.
    /// </summary>
    public class SetCmd : Cmd
    {
    }
}
