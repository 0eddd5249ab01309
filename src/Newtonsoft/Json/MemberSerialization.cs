/*
 * Selects whether members are included unless excluded, or excluded unless marked.
 */
namespace Newtonsoft.Json
{
    public enum MemberSerialization
    {
        OptOut,
        OptIn
    }
}
