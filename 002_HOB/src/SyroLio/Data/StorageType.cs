/*
 * Two-value enum choosing between Documents and StreamingAssets storage.
 */
namespace SyroLio.Data
{
    public enum StorageType
    {
        Documents,
        StreamingAssets
    }
}
