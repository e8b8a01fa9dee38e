namespace Assets.MainScripts
{
	/// <summary>
	/// The kind of scene a lobby tile opens; Menu marks a tile with no game behind it.
	/// </summary>
	public enum SceneType
	{
		Menu,
		Poker,
		VideoPoker,
		BlackJack,
		Slots
	}
}
