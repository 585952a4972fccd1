/*
 * Holds a save's name, a display date string and its timestamp.
 */
using System;

namespace Meridian___New_World.Engine.GUI
{
    public class SaveProperties
    {
        public string SaveName;
        public string DateName;
        public DateTime Date;

        public SaveProperties()
        {

        }

    }
}
