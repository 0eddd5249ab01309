/*
 * What serialization does on a self-referencing loop: throw, skip, or write it anyway.
 */
namespace Newtonsoft.Json
{
    public enum ReferenceLoopHandling
    {
        Error,
        Ignore,
        Serialize
    }
}
