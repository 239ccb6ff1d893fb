namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Keeps an action from running again while it runs, as when filling one control raises the
    /// change event that would fill it again. A struct: a field holding it needs no creation.
    /// </summary>
    public struct NoRecursionGuard
    {
        private bool _running;

        /// <summary>
        /// True while an action of this guard runs.
        /// </summary>
        public bool IsLocked => _running;

        /// <summary>
        /// Runs the action unless an action of this guard is running already; true when it ran.
        /// </summary>
        public bool Exec(Action action)
        {
            if (_running)
            {
                return false;
            }
            _running = true;
            try
            {
                action();
            }
            finally
            {
                _running = false;
            }
            return true;
        }
    }
}
