namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// Entering: the object's point (the bottom centre of its box) is in fZone now and was out of
    /// it within the last global.dtSpec; exiting is the reverse. The definition sets dtSpec, which
    /// the complex template also uses as the objects' least lifetime.
    /// </summary>
    internal class EnterOrExitFormatter : BaseQueryConditionFormatter<EnterOrExitParameter>
    {
        private const string IN_ZONE = "fZone((obj.left + obj.right) / 2, obj.bottom)";

        public EnterOrExitFormatter(EnterOrExitParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionForDefinitionsSection()
        {
            return $"const dtSpec = {BasicQueryConsts.LINE_INTERSECTION_DURATION_IN_SECONDS};";
        }

        public override string GetConditionText()
        {
            const string enter = "or(!" + IN_ZONE + ", -global.dtSpec:0) &@ " + IN_ZONE;
            const string exit = "or(" + IN_ZONE + ", -global.dtSpec:0) &@ !" + IN_ZONE;

            if (Parameter.IsEnter && Parameter.IsExit)
            {
                return $"(({enter}) |@ ({exit}))";
            }

            return Parameter.IsEnter ? enter : exit;
        }
    }
}
