/*
 * QUERYONLY skips StreamResponse, STREAMONLY skips QueryResponse, QUERYANDSTREAM tries both.
 */
namespace ObsaTia.Communication
{
    public enum GraphQueryType
    {
        QUERYONLY,
        QUERYANDSTREAM,
        STREAMONLY
    }
}
