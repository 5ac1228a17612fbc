using HOB.Net.Messages.Move;

namespace HOB.Domain
{
// data necessary to describe one turn in history of match replay, should be shared with server
    public class TurnHistoryEntry
    {
        // move performed on this turn 
        public MoveInfo PerformedMove { get; }
        // time player had when turn began, in ticks
        public long TimeLeftOnBeginning { get; }

        public TurnHistoryEntry(MoveInfo move, long timeLeftOnBeginning)
        {
            PerformedMove = move;
            TimeLeftOnBeginning = timeLeftOnBeginning;
        }
    }
}
