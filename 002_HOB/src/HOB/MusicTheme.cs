/*
 * Two music themes: one for menus and one for games.
 */
namespace HOB
{
    public enum MusicTheme
    {
        MenuSound,
        GameSound
    }
}
