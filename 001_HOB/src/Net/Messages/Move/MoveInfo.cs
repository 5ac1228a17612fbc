/*
 * One turn's answers for the four categories, with the time left and the turn number. It is nested
 * in messages, so it carries no type key.
 */
namespace HOB.Net.Messages.Move
{
    public class MoveInfo : TransferObject
    {
        [Field(1)]
        public string Country;

        [Field(2)]
        public string City;

        [Field(3)]
        public string Fruit;

        [Field(4)]
        public string Animal;

        [Field(5)]
        public int TimeLeft;

        [Field(6)]
        public int Turn;
    }
}
