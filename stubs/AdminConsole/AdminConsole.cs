// Stand-in for the AdminConsole main console, the host program that launches the tools of the
// family. It is not the real console: it only starts FirmVerUp.exe from its own folder with its
// own arguments and waits for it, so that FirmVerUp finds a process named AdminConsole. The build
// bundles it with mkbundle into a native program named AdminConsole, since Mono names another
// process after its executable file.
using System;
using System.Diagnostics;
using System.IO;

namespace Lorvolin.Bus.AdminConsole.Stubs
{
    class AdminConsole
    {
        static int Main(string[] args)
        {
            // The bundled program's own file; its base directory would be the current one.
            string exe = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "FirmVerUp.exe");
            string arguments = "\"" + exe + "\"";
            foreach (string arg in args)
            {
                arguments += " \"" + arg + "\"";
            }
            ProcessStartInfo info = new ProcessStartInfo("mono", arguments);
            info.UseShellExecute = false;
            using (Process tool = Process.Start(info))
            {
                tool.WaitForExit();
                return tool.ExitCode;
            }
        }
    }
}
