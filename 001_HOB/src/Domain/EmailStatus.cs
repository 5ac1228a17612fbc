/*
 * Holds the two email states the code distinguishes: None and Created.
 */
namespace HOB.Domain
{
    public enum EmailStatus
    {
        None,
        Created
    }
}
