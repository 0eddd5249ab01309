/*
 * Chooses between default constructor lookup and also allowing a non-public parameterless
 * constructor.
 */
namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default = 0,
        AllowNonPublicDefaultConstructor = 1
    }
}
