/*
 * Default post-swap behaviour, inheriting the move countdown and base charge unchanged.
 */
namespace Alsanor.Futurama
{

    class PostSwapDefaultCompanion : PostSwapCompanion
    {
    }
}
