/*
 * Data record for one key binding; Prompt and Tooltip share one looked-up default string, and
 * Priority starts at -1.
 */
using Microsoft.Xna.Framework.Input;
public sealed class KeyBinding
{
    public string Title;
    public int Index;
    public int Group;
    public Keys Key;
    public string Hint;
    public string Category;
    public string Prompt = StringDecoder.LookupString(1473107966);
    public string Tooltip = StringDecoder.LookupString(1473107966);
    public int Priority = -01;
}
