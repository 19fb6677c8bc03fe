namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// The keys of the page groups that MainScene registers; a transition names its next group by
	/// nameof one of these.
	/// </summary>
	public enum StateMachineKeys
	{
		StartupTitle,
		Home,
		Dungeon,
		Ranch,
	}
}
