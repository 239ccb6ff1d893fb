/*
 * Holds a download's state, file list, progress value and abort flag as public fields.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    using System.Collections.Generic;

    public class DownloadState
    {
        public Norvivio.Bl.Mmexport.EState State;
        public IList<Norvivio.Bl.Mmexport.Result.Types.File> Files;
        public int Progress;
        public bool Aborted;
    }
}
