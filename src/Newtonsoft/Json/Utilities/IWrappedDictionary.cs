/*
 * Non-generic dictionary that also exposes the dictionary object it wraps.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal interface IWrappedDictionary : IDictionary, IEnumerable, ICollection
    {
        object UnderlyingDictionary { get; }
    }
}
