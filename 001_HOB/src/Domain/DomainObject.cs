/*
 * Base for domain records sent as transfer objects; Id travels under key 0.
 */
namespace HOB.Domain
{
    public abstract class DomainObject : TransferObject
    {
        [Field(0)]
        public string Id;
    }
}
