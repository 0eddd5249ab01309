/*
 * Internal parameterless factory delegate that returns a new T.
 */
namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();
}
