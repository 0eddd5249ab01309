/*
 * Member requirement levels: optional, present but possibly null, or present and non-null.
 */
namespace Newtonsoft.Json
{
    public enum Required
    {
        Default,
        AllowNull,
        Always
    }
}
