/*
 * Enumerates network event kinds; numbering starts at 1, so Move is 1 and LoginDisconnect 8.
 */
namespace HOB.Net
{
    public enum EventCode
    {
        Move = 1,
        Start,
        TurnWait,
        TurnResponse,
        NextRound,
        GameOver,
        Update,
        LoginDisconnect
    }
}
