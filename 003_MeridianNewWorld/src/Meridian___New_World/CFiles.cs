/*
 * Plain data holder pairing a file name with a boolean flag, with no behavior of its own.
 */
namespace Meridian___New_World
{
    public class CFiles
    {
        public string FileName;
        public bool Validated;

        public CFiles()
        {

        }
    }
}
