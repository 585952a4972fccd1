// SunBurn's light is the one MapEditor.cs means; MonoGame's Graphics namespace has one of the
// same name.
global using DirectionalLight = SynapseGaming.LightingSystem.Lights.DirectionalLight;
using System.Globalization;

// Stand-in for the editor's hidden-string table: it decodes nothing. Every id comes back as its
// own invariant text, so paths, titles and asset names built from it are those digits, and the
// placeholder content and folders beside the program are named after them.
public static class StringResolver
{
    public static string ResolveString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
