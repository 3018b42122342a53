// Stand-in for the framework's System.Management: WMI is a Windows host, and Mono's own assembly
// throws NotImplementedException. It holds only the members Form4.printercheck calls, and answers
// Win32_Printer from the printers that CUPS has on this machine (lpstat): one object a queue, Name
// being the queue's description (its name where it has none) and WorkOffline true when it is disabled.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace System.Management
{
    public class ManagementScope
    {
        readonly string path;

        public ManagementScope(string path)
        {
            this.path = path;
        }

        /// <summary>Fails as WMI's connection would when the CUPS scheduler is not running.</summary>
        public void Connect()
        {
            if (!Lpstat.Run("-r").StartsWith("scheduler is running"))
                throw new InvalidOperationException("cannot connect to " + path + ": the CUPS scheduler is not running");
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        /// <summary>Nothing to release: the stand-in holds no WMI connection.</summary>
        public void Dispose() { }

        public ManagementObjectCollection Get()
        {
            if (query.IndexOf("FROM Win32_Printer", StringComparison.OrdinalIgnoreCase) < 0)
                throw new NotSupportedException("this stand-in answers only SELECT ... FROM Win32_Printer: " + query);
            return new ManagementObjectCollection(Printers());
        }

        /// <summary>
        /// Reads "lpstat -l -p": a line "printer NAME ..." starts each queue ("disabled" in it when
        /// the queue is stopped), and its indented "Description: ..." line gives the Windows-style name.
        /// </summary>
        static List<ManagementObject> Printers()
        {
            var printers = new List<ManagementObject>();
            ManagementObject printer = null;
            foreach (string line in Lpstat.Run("-l -p").Split('\n'))
            {
                if (line.StartsWith("printer "))
                {
                    printer = new ManagementObject();
                    printer.Properties["Name"] = line.Split(' ')[1];
                    printer.Properties["WorkOffline"] = line.Contains(" disabled since ");
                    printers.Add(printer);
                }
                else if (printer != null && line.Trim().StartsWith("Description: "))
                {
                    // An empty description trims to "Description:", so the queue keeps its name.
                    printer.Properties["Name"] = line.Trim().Substring("Description: ".Length);
                }
            }
            return printers;
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() { }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object this[string propertyName] => Properties[propertyName];
    }

    static class Lpstat
    {
        /// <summary>Runs lpstat in the C locale and returns what it printed.</summary>
        public static string Run(string arguments)
        {
            var info = new ProcessStartInfo("lpstat", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["LC_ALL"] = "C";
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
