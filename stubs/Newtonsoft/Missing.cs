// What the Newtonsoft.Json package lacks or keeps internal and the vendored fragment in
// src/Newtonsoft names: the XML node interface and the two observable-collection event arguments.
// Nothing calls a member of them.
using System;

namespace Newtonsoft.Json.Converters
{
    public interface IXmlNode { }
}

namespace Newtonsoft.Json.ObservableSupport
{
    public class AddingNewEventArgs : EventArgs { }

    public class NotifyCollectionChangedEventArgs : EventArgs { }
}
