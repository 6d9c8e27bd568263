// Stand-in for the COM class IWshRuntimeLibrary.WshShell (Windows Script Host), which Mono cannot
// create. CreateShortcut returns the client's own IWshShortcut; Save writes the shortcut as a text
// file of name=value lines at its path.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public IWshShortcut CreateShortcut(string path)
        {
            return new WshShortcut(path);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        public WshShortcut(string path)
        {
            FullName = path;
        }

        public string FullName { get; }
        public string Description { get; set; } = "";
        public string IconLocation { get; set; } = "";
        public string TargetPath { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";

        public void Save()
        {
            File.WriteAllLines(FullName, new[]
            {
                "TargetPath=" + TargetPath,
                "WorkingDirectory=" + WorkingDirectory,
                "Description=" + Description,
                "IconLocation=" + IconLocation,
            });
        }
    }
}
