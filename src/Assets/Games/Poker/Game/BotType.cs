namespace Assets.Games.Poker.Game
{
    /// <summary>
    /// Bot characters, in the order of BotsPokerInfos.BotParams.
    /// </summary>
    public enum BotType
    {
        Botanick,
        Agressor,
        Tight,
        CheckMan,
        Fish,
        BluffMan
    }
}
