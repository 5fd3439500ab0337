namespace Applications.Epu.UseCases.SanityChecks
{
    using Applications.Epu.Datamodel;
    using Applications.SciencesAppsShared.DMP.BusinessLogic.Extensions;
    using Applications.SciencesAppsShared.DMP.BusinessLogic.Interfaces;
    using TemApp.Core.Utilities.Extensions;
    using TemApp.Core.Utilities.Tasks;

    /// <summary>
    /// Checks that the logged in DMP session user still matches the current sessions Athena username.
    /// </summary>
    public sealed class AthenaUserCheck : ISanityCheck
    {
        private IMultiGridSession MultiGridSession { get; }

        private IDMPSession NewDMPSession { get; }

        private IDMPLoginModel DMPLoginModel { get; }

        public AthenaUserCheck(
            IMultiGridSession multiGridSession,
            IDMPSession newDMPSession,
            IDMPLoginModel loginModel)
        {
            this.MultiGridSession = multiGridSession.ThrowWhenNull("multiGridSession");
            this.NewDMPSession = newDMPSession.ThrowWhenNull("newDMPSession");
            this.DMPLoginModel = loginModel.ThrowWhenNull("loginModel");
        }

        /// <summary>
        /// Fails only when a dataset is selected, the user is logged in, and a non-empty session
        /// Athena name does not match the logged-in user.
        /// </summary>
        public Result Check()
        {
            if (!this.NewDMPSession.IsDatasetSelected())
            {
                // Athena configuration does not yet exist, so skip the check here
                return Result.Ok();
            }

            if (!this.DMPLoginModel.LoggedIn)
            {
                // no need to check if we are not even logged in
                return Result.Ok();
            }

            var athenaUserName = this.MultiGridSession.AthenaUserName;
            // With no Athena name recorded there is nothing to compare against, so the check
            // passes.
            if (string.IsNullOrEmpty(athenaUserName))
            {
                return Result.Ok();
            }

            var loggedInForUser = this.DMPLoginModel.LoggedInForUser;
            // The logged-in user is compared with CompareIgnoreCase, and any mismatch fails with
            // both names in the message.
            return athenaUserName.CompareIgnoreCase(loggedInForUser)
                ? Result.Ok()
                : Result.Failed($"All sessions should have the same Athena user name. Expected '{athenaUserName}' but it was '{loggedInForUser}'.");
        }
    }
}
