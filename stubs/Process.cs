// Stand-in for System.Diagnostics.Process where the build is not on Windows, which cannot run a
// .bat file and has no format command: Start runs the batch file line by line. "format E: ..."
// empties the stick's folder E: (see DriveInfo.cs), as a quick format does; any other line, such
// as the maker's own tool, is not on this machine and is passed over.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace VelvaVia
{
    class Process : Component
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();

        public ProcessStartInfo StartInfo
        {
            get { return startInfo; }
        }

        public bool HasExited { get; private set; }

        public bool Start()
        {
            foreach (string line in File.ReadAllLines(StartInfo.FileName))
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 1 && words[0].ToLower() == "format")
                {
                    DirectoryInfo stick = new DirectoryInfo(words[1]);
                    foreach (FileInfo file in stick.GetFiles())
                        file.Delete();
                    foreach (DirectoryInfo folder in stick.GetDirectories())
                        folder.Delete(true);
                }
            }
            HasExited = true;
            return true;
        }
    }
}
