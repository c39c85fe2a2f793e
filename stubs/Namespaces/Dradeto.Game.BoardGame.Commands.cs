// Stand-in for the namespace Dradeto.Game.BoardGame.Commands (outside library): src/ imports it but uses no type from it.
namespace Dradeto.Game.BoardGame.Commands
{
    internal static class DradetoGameBoardGameCommandsNamespace
    {
    }
}
