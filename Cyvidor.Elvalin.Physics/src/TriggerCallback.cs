/*
 * Declares an internal class holding no state, with an empty constructor.
 */
namespace Cyvidor.Elvalin.Physics
{
    class TriggerCallback
    {

        public TriggerCallback()
        {
        }
    }
}
