/*
 * Defines how a game was arranged, random or with a friend, and why it ended.
 */
namespace HOB.Domain
{
    public enum GameType
    {
        Random,
        WithFriend
    }

    public enum VictoryReason
    {
        None,
        MuchScore,
        Draw,
        TimeOut,
        Disconnect,
        Reject,
        OpponentNotFound,
        ManualTermination
    }
}
