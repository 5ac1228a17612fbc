/*
 * The four answer categories of a round, in the same order as the MoveInfo fields.
 */
namespace HOB.UI.Game.Configs
{
    public enum Category
    {
        Country,
        City,
        Fruit,
        Animal
    }
}
