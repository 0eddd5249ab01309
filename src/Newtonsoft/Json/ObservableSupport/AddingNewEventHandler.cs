/*
 * Handler signature taking the sender and an AddingNewEventArgs when an item is being added.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
