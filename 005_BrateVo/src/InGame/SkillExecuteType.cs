/*
 * Names how a skill executes: normally, or after a target is selected.
 */
namespace InGame
{
    public enum SkillExecuteType
    {
        Normal,
        TargetSelection,
    }
}
