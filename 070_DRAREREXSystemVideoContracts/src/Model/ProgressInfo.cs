namespace DRAREREX.System.Video.Contracts.Model
{
    /// <summary>
    /// Progress in percent of a running archive job (track data update, moment quest search).
    /// Empty means the job reports no progress value; it differs from every percent, 0 included.
    /// </summary>
    public struct ProgressInfo
    {
        public static readonly ProgressInfo Empty = new ProgressInfo();

        private readonly bool _hasValue;

        public ProgressInfo(int percent)
        {
            Percent = percent;
            _hasValue = true;
        }

        public int Percent { get; }
    }
}
