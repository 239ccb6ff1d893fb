namespace DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects
{
    using global::System.Linq;
    using garvito.ngp.BusinessLayer;

    /// <summary>
    /// The older binding node's removal of a camera's automatic rules that write it to an archive.
    /// </summary>
    internal static class CameraArchiveRulesExtensions
    {
        /// <summary>
        /// Each timetable keeps its other actions; its rules object is replaced by one without the archive's writes.
        /// </summary>
        public static void RemoveArchiveRules(this ICamera camera, IArchive archive)
        {
            var autoRules = camera.Zone.AutoRules;
            foreach (var timezone in autoRules.Keys.ToList())
            {
                var actions = autoRules[timezone].Actions;
                if (!actions.OfType<RuleAction.WriteArchive>().Any(rule => rule.Archive == archive))
                    continue;

                autoRules[timezone] = new DetectorAutoRules
                {
                    Actions = actions.Where(action => !(action is RuleAction.WriteArchive && ((RuleAction.WriteArchive)action).Archive == archive)).ToList()
                };
            }
        }
    }
}
