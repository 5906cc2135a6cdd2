// Stand-in of the editor_tools editor package: the game only imports the namespace and calls
// nothing in it. An assembly holds a namespace only through a type in it, hence the one below.
namespace editor_tools
{
    internal static class NamespaceHolder
    {
    }
}
