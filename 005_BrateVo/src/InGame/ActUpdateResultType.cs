namespace InGame
{
    /// <summary>
    /// What one ActUpdater.Update reports to MainSystem; Running is zero, the default.
    /// </summary>
    public enum ActUpdateResultType
    {
        Running,
        PlayerDied,
        JustFinishedPlayerMoveActAndPlayDramaRequested,
        MoveNextFloorRequested,
        JustFinishedAct,
        ExpeditionItemGot,
        OpeningFinished,
        EndingFinished,
        EscapeDungeonWithAllItemsRequested,
        EscapeDungeonWithOnlyEquipmentsRequested,
        EscapeDungeonWithOnlyWeaponAndShieldRequested,
        Finished,
    }
}
