// Stand-in for the host's resource manager: reads the Name=Text lines of Licensing.Resources.txt
// beside the program; an unknown name answers itself.
using System.Collections.Generic;
using System.IO;
using ILStandardLIB;

namespace RsrcMngr
{
    public class ResourceMngr
    {
        private readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>();

        public ResourceMngr()
        {
            foreach (string line in File.ReadAllLines(Path.Combine(ilStandardLIB.ApplicationFolder, "Licensing.Resources.txt")))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) m_Texts[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }
        public string GetStrRsrc(string name)
        {
            string text;
            return m_Texts.TryGetValue(name, out text) ? text : name;
        }
        public string rsrcGetMessage(string name) { return GetStrRsrc(name); }
    }
}
