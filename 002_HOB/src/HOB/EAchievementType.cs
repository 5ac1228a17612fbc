/*
 * Achievement kinds, numbered from 0 in declaration order; code storing them as ints depends on
 * that order.
 */
namespace HOB
{
    public enum EAchievementType
    {
        NiceStart,
        Perfectionist,
        ThirdTimeACharm,
        VictorySpree,
        ChampionOfWords,
        HeroOfHOB,
        LegendOfHOB,
        SpeedMania,
        FastAsLight,
        Impossible,
        Novice,
        Apprentice,
        Knighted,
        Experienced,
        Veteran,
        General,
        Marshal,
        Generalissimo,
        WelcomeToTheClub,
        Socialize,
        PartyAnimal
    }
}
