/*
 * Lets an object expose a PropertyChanging event, raised before a property value changes.
 */
using System.ComponentModel;

namespace Newtonsoft.Json.ObservableSupport
{
    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }
}
