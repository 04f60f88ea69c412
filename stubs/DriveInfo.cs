// Stand-in for System.IO.DriveInfo where the build is not on Windows, which has no removable
// drives to report: each folder in the current folder named like a drive ("E:") is a plugged-in
// USB stick. Making the folder plugs the stick in, removing it pulls it out.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace VelvaVia
{
    class DriveInfo
    {
        /// <summary>
        /// "E:\", as Windows names a drive.
        /// </summary>
        public string Name { get; private set; }

        public DriveType DriveType
        {
            get { return DriveType.Removable; }
        }

        public static DriveInfo[] GetDrives()
        {
            return Directory.GetDirectories(Directory.GetCurrentDirectory())
                .Select(Path.GetFileName)
                .Where(name => Regex.IsMatch(name, "^[A-Za-z]:$"))
                .OrderBy(name => name)
                .Select(name => new DriveInfo { Name = name + "\\" })
                .ToArray();
        }
    }
}
