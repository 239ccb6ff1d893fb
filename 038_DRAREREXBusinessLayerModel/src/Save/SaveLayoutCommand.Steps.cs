namespace DRAREREX.BusinessLayer.Model.Save
{
    /// <summary>
    /// The older save steps: Prepare gathers what a command saves before it runs, Save writes what the
    /// layout request does not carry (SaveAsync calls it first); both do nothing unless a command overrides them.
    /// </summary>
    public partial class SaveLayoutCommand
    {
        /// <summary>Whether the save was cancelled before Save ran.</summary>
        protected bool Cancelled { get; private set; }

        public virtual void Prepare()
        {
        }

        protected virtual void Save()
        {
        }
    }
}
