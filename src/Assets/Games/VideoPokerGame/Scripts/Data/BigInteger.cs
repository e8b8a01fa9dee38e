namespace Assets.Games.VideoPokerGame.Scripts.Data
{
    public static class BigInteger
    {
        /// <summary>
        /// Narrows a long to an int; a value out of int range throws an OverflowException.
        /// </summary>
        public static int ToInt32(long value)
        {
            return checked((int)value);
        }
    }
}
