/*
 * Handler signature for schema validation events, taking the sender and ValidationEventArgs.
 */
namespace Newtonsoft.Json.Schema
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
