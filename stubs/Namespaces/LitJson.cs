// Stand-in for the namespace LitJson (JSON library): src/ imports it but uses no type from it.
namespace LitJson
{
    internal static class LitJsonNamespace
    {
    }
}
