/*
 * Finds an embedded resource whose manifest name ends with the given name, ignoring case. With no
 * assembly given, it tries the calling assembly, the executing assembly and the assembly of
 * ResUtils, skipping duplicates, and returns the first match. It returns null when nothing
 * matches.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LegacyInvoicingApp
{
    public static class ResUtils
    {
        public static Stream GetResourceStream(string name, Assembly asm = null)
        {
            HashSet<Assembly> asmList;
            Stream result = null;

            if (asm == null)
            {
                asmList = new HashSet<Assembly> { Assembly.GetCallingAssembly(), Assembly.GetExecutingAssembly(), typeof(ResUtils).Assembly };

                foreach (Assembly a in asmList.Where(a => a != null))
                {
                    result = GetResourceStream(name: name, asm: a);

                    if (result != null)
                    {
                        break;
                    }
                }
            }
            else
            {
                // The leading dot makes the match cover a whole name segment; e.g. "logo.png"
                // becomes ".LOGO.PNG", which matches "App.Images.logo.png" but not
                // "App.Images.mylogo.png".
                name = ("." + name.TrimStart('.')).ToUpperInvariant();

                foreach (string n in asm.GetManifestResourceNames())
                {
                    // The first match in GetManifestResourceNames order wins.
                    if (n.ToUpperInvariant().EndsWith(name))
                    {
                        result = asm.GetManifestResourceStream(n);
                        break;
                    }
                }
            }

            return result;
        }
    }
}
