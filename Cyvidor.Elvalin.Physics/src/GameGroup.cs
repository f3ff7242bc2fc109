/*
 * Shape group numbers; each value is also a bit position in controller collision masks.
 */
namespace Cyvidor.Elvalin.Physics
{
    public enum GameGroup
    {
        GROUP_NON_COLLIDABLE = 0,
        GROUP_COLLIDABLE_NON_PUSHABLE = 1,
        GROUP_COLLIDABLE_PUSHABLE = 2,
    }
}
