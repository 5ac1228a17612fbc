namespace HOB.Domain
{
    /// <summary>
    /// Match settings fixed at creation: who takes the first turn, the buy-in, the closed row
    /// indexes and the AI level. The array is stored as passed, not copied.
    /// </summary>
    public sealed class MatchSettings : SyroLio.Core.Observable
    {
        public readonly bool PlayerFirstTurn;
        public readonly int BuyIn;
        public readonly int[] ClosedRowsIndexArray;
        public readonly int AiLevel;

        public MatchSettings(bool playerFirstTurn, int buyIn, int[] closedRowsIndexArray, int ailevel)
        {
            PlayerFirstTurn = playerFirstTurn;
            BuyIn = buyIn;
            ClosedRowsIndexArray = closedRowsIndexArray;
            AiLevel = ailevel;
        }

        /// <summary>
        /// Betting is on only for a positive buy-in, so a buy-in of 0 or less turns it off.
        /// </summary>
        public bool IsBettingEnabled
        {
            get { return BuyIn > 0; }
        }
    }
}
