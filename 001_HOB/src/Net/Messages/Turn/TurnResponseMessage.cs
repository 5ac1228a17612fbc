/*
 * Turn result: four float scores, one per category, a multiplier, a challenge and a profile. The
 * floats pass through as primitives.
 */
namespace HOB.Net.Messages.Turn
{
    using HOB.Domain;

    public class TurnResponseMessage : NetworkMessage
    {
        [Field(1)]
        public float CountryResult;

        [Field(2)]
        public float CityResult;

        [Field(3)]
        public float FruitResult;

        [Field(4)]
        public float AnimalResult;

        [Field(5)]
        public float Multiplier;

        [Field(6)]
        public GameChallenge Challenge;

        [Field(7)]
        public PersonProfile Profile;
    }
}
