namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Checks that the replay of an adventure result is kept, before it is played.
	/// </summary>
	public static class ReplayDataFileValidationChecker
	{
		public static ReplayDataFileValidationResult Validate(AdventureResult result, DungeonModel dungeonModel)
		{
			return dungeonModel.DungeonReplayStorage.Exists(result.ReplayDataFileNamePrefix)
				? new ReplayDataFileValidationResult()
				: new ReplayDataFileValidationResult(TermDefinition.Common.ReplayDataNotFoundErrorMessage);
		}
	}
}
