/*
 * Handler signature for property-changing events, taking the sender and PropertyChangingEventArgs.
 */
using System.ComponentModel;

namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
