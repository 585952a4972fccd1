/*
 * Plain data classes for custom GUI elements. A shared base holds position, size, texture
 * references, alpha and a blink flag. Subclasses add button hotkey and tooltip text, label text
 * and widths, and a value with a maximum for vertical and horizontal progress bars.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.GUI
{
    public class CustomGUIElement
    {
        public int PosX;
        public int PosY;
        public int Width;
        public int Height;
        public int TexID;
        public string TexPath;
        public string TexPathID;
        /// <summary>
        /// Alpha is a byte, so it ranges from 0 to 255.
        /// </summary>
        public byte Alpha;
        public int animType;
        public int AnType;
        public string ObjName;

        public bool DoBlink;
        
        public CustomGUIElement()
        {
             
        }
    }
    public class Btn : CustomGUIElement
    {
        /// <summary>
        /// These text fields default to the literal string "null", not a null reference.
        /// </summary>
        public string Hotkey = "null";
        public string TooltipTitle = "null";
        public string Tooltip = "null";
        public bool PointedAt;
        
        public Btn()
        {
             
        }
    }
    public class CustomImage : CustomGUIElement
    {
        public CustomImage()
        {

        }
    }
    public class CustomLabel : CustomGUIElement
    {
        public string DisplayText;
        public int LineLength;
        public int PxWidth;
        public CustomLabel()
        {

        }
    }
    public class CustomProgressBarVert : CustomGUIElement
    {
        public int Value;
        public int MaxValue;
        public CustomProgressBarVert()
        {

        }
    }
    public class CustomProgressBarHorz : CustomGUIElement
    {
        public int Value;
        public int MaxValue;
        public CustomProgressBarHorz()
        {

        }
    }
}
