// Stand-in for the WMAIO engine, which can't be had (see README.md): the system calls, and the
// device's Start Menu as the folder Programs beside the executable.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace WMAIO.WSystem
{
    public static class WMAIOSystem
    {
        /// <summary>
        /// The executable's folder, without a trailing separator.
        /// </summary>
        public static string ApplicationDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }

        /// <summary>
        /// Starts the program that a shortcut names: the file holds "length#command line", the
        /// program's path, in quotes or not, then its arguments.
        /// </summary>
        public static void RunLNKFile(string path)
        {
            string command = File.ReadAllText(path);
            command = command.Substring(command.IndexOf('#') + 1).Trim();

            int end = command.StartsWith("\"") ? command.IndexOf('"', 1) : command.IndexOf(' ');
            if (end < 0)
            {
                end = command.Length;
            }
            string program = command.Substring(0, end).Trim('"');
            string arguments = command.Substring(Math.Min(end + 1, command.Length)).Trim();

            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            Process.Start(start);
        }
    }

    /// <summary>
    /// Stands in for the device's Start Menu: the .lnk files in the folder Programs beside the
    /// executable.
    /// </summary>
    public class ProgramsLoader
    {
        public List<programInfo> List = new List<programInfo>();

        public void reload()
        {
            List<programInfo> list = new List<programInfo>();
            string folder = Path.Combine(WMAIOSystem.ApplicationDir, "Programs");
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.lnk") : new string[0];
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);

            foreach (string file in files)
            {
                programInfo info = new programInfo();
                info.name = Path.GetFileNameWithoutExtension(file);
                info.path = file;
                info.textureName = "program:" + info.name;
                info.regIcon = Path.ChangeExtension(file, ".png");
                list.Add(info);
            }
            List = list;
        }
    }

    /// <summary>
    /// A program of the Start Menu (stand-in, see ProgramsLoader).
    /// </summary>
    public class programInfo
    {
        public string name;
        public string path;
        public string textureName;
        public string regIcon;
    }
}
