namespace Applications.Epu.UseCases
{
    /// <summary>The operator's actions on the hole selection screen, each allowed or not at a given moment.</summary>
    public enum LocationSelectionUseCaseAction
    {
        /// <summary>
        /// Each value gets a handler that receives whether the action is currently allowed.
        /// </summary>
        AcquireImage,
        NavigateSquare,
        AddLocation,
        RemoveLocation,
        SelectDeselectAll,
        AcquireImageForEucentricAlignment,
        EucentricAlignmentIsActive,
        MoveStageHere,
        MoveStageHereAndAcquire,
        MoveStageToLocation,
        CreateTargetLocationsAndSelectAutomatically,
        AutoExactPreparation
    }
}
