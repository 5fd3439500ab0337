namespace Applications.Epu.Businesslogic
{
    /// <summary>
    /// An item of an autofunction plan, visited by the plan's visitor.
    /// </summary>
    public interface IAutofunctionPlanItem
    {
        /// <summary>
        /// Invited through the visitor pattern.
        /// </summary>
        /// <param name="plan">The autofunction plan visitor.</param>
        /// <returns>Should the visitor continue?</returns>
        bool Accept(IAutofunctionPlanVisitor plan);
    }
}
