// Stand-in of the DOTween library: the game only imports the namespace DG.Tweening and calls
// nothing in it. An assembly holds a namespace only through a type in it, hence the one below.
namespace DG.Tweening
{
    internal static class NamespaceHolder
    {
    }
}
