/*
 * Public parameterless delegate whose call returns an object.
 */
namespace Newtonsoft.Json.Utilities
{
    public delegate object D1();
}
