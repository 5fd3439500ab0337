namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// Carries out the items of an autofunction plan.
    /// </summary>
    public interface IAutofunctionPlanVisitor
    {
        /// <summary>
        /// Each overload returns whether the visitor should continue with the plan.
        /// </summary>
        bool Visit(ApplyDefocusPlanItem item);

        bool Visit(AutofocusPlanItem item);

        bool Visit(DriftStabilizationPlanItem item);

        bool Visit(SettleStagePlanItem item);
    }
}
