/*
 * Chooses whether null values are included or ignored during serialization.
 */
namespace Newtonsoft.Json
{
    public enum NullValueHandling
    {
        Include,
        Ignore
    }
}
