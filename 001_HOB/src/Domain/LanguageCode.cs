/*
 * Language codes, sent as ints on the wire: NONE 0, English 1, Norwegian 2.
 */
namespace HOB.Domain
{
    public enum LanguageCode
    {
        NONE,
        English,
        Norwegian
    }
}
