namespace Assets.Games.VideoPokerGame.Scripts.Data
{
    /// <summary>
    /// A hand's combination. Up to Flush_Royal the value minus one indexes Rewards and
    /// RewardsText (two pair 1 ... royal flush 8); the four paying pairs share index 0, so 1 is
    /// left free.
    /// </summary>
    public enum CardCombo
    {
        None = 0,
        Two_pair = 2,
        Three,
        Straight,
        Flush,
        Full_house,
        Four,
        Straigh_flush,
        Flush_Royal,
        Pair_jacks,
        Pair_queens,
        Pair_kings,
        Pair_aces
    }
}
