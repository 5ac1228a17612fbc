/*
 * Pairs a person with a score and a link to the opposing player's model.
 */
namespace HOB.Domain
{
    public sealed class PlayerModel
    {
        public Person Person;
        public PlayerModel Opponent;
        public float Score;

        public PlayerModel(Person person)
        {
            Person = person;
        }
    }
}
