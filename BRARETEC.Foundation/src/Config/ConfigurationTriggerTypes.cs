/*
 * Marks a configuration trigger as System (1) or User (2). No member is zero, so a default value
 * matches neither.
 */
namespace BRARETEC.Foundation.Config
{
    public enum ConfigurationTriggerTypes
    {
        System = 1,
        User = 2,
    }
}
