using System.Reflection;

namespace QuaviFen.Helpers;
public static class VersionHelper
{
    // Retourne la version d'affichage standard : Major.Minor.Build(.Revision si != 0)
    public static string GetDisplayVersion(Assembly? asm = null)
    {
        Assembly target = asm ?? Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        Version v = target.GetName().Version!;

        return v.Revision != 0
            ? $"{v.Major}.{v.Minor}.{v.Build}.{v.Revision}"
            : $"{v.Major}.{v.Minor}.{v.Build}";
    }
}
