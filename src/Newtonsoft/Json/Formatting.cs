/*
 * Chooses compact or indented output when writing JSON.
 */
namespace Newtonsoft.Json
{
    public enum Formatting
    {
        None,
        Indented
    }
}
