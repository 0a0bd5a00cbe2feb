/*
 * Runs a Windows Installer package that sits beside the executable, choosing how to run it by
 * whether a given product code is already registered. Main takes the product list from the Windows
 * Installer COM object through late binding. If the code is absent, it runs a plain install. If it
 * is present, it stops the loader service and reads the service binary's version through
 * GetInstalledVersion. It then either removes the old product and installs again, or reinstalls
 * over it. Each msiexec or net.exe step waits for the previous one to exit.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Setup
{
    class Program
    {
        static void Main(string[] args)
        {


            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            dir = dir.Substring(6, dir.Length - 6) + "\\";
            // The installer is reached through its ProgID with late binding, so no interop
            // assembly is referenced.
            Type msiType = Type.GetTypeFromProgID(
    "WindowsInstaller.Installer");
            if (msiType == null)
            {
                Console.WriteLine("Windows Installer is either not " +
                                    "installed or could not be located");
                return;
            }

            // Create the Windows Installer object
            object msiObject = null;
            try
            {
                msiObject = Activator.CreateInstance(msiType);

            }
            catch (Exception e)
            {
                Console.WriteLine("Windows Installer is either not " +
                                "installed or could not be located: " + e.Message);
                return;
            }

            // Reads the Products property by reflection; each item it yields is a product code
            // string in braces.
            object prodObj = msiType.InvokeMember("Products",
                            System.Reflection.BindingFlags.GetProperty,
                            null, msiObject, null);
            System.Collections.IEnumerable enumProds = (System.Collections.IEnumerable)prodObj;
            bool hasOld = false;
            // The comparison is an exact, case-sensitive string match, and the loop stops at the
            // first hit.
            foreach (string strProd in enumProds)
            {
                if (strProd == "{5B16DC88-178A-4331-84BA-3C7FD7DCF5E7}")
                {
                    hasOld = true;
                    break;
                }
            }
            if (!hasOld)
            {
                using (Process process = new Process())
                {
                    // set the file name of the application
                    process.StartInfo.FileName = "msiexec";
                    // Quotes keep a directory containing spaces intact as a single msiexec
                    // argument.
                    process.StartInfo.Arguments = "/i \"" + dir + "mceIXNELIX.msi\"";
                    process.StartInfo.CreateNoWindow = false;
                    // start the process
                    if (process.Start())
                    {
                        // and wait indefinitely for it to
                        // finish
                        process.WaitForExit();
                    }
                    process.Dispose();
                }
            }
            else
            {
                using (Process process = new Process())
                {
                    // set the file name of the application
                    process.StartInfo.FileName = "net.exe";
                    // The exit code of net stop is not checked, so the flow goes on even if the
                    // service was already stopped or absent.
                    process.StartInfo.Arguments = "stop Zenvovex.mceIXNELIX.LoaderService";

                    // start the process
                    if (process.Start())
                    {
                        // and wait indefinitely for it to
                        // finish
                        process.WaitForExit();
                    }
                    process.Dispose();
                }
                // A null result, meaning the version could not be read, takes the remove-and-install
                // path, as a version below 1.0.0.7 does.
                Version version = GetInstalledVersion();
                if (version == null || version < new Version("1.0.0.7"))
                {
                    using (Process process = new Process())
                    {
                        // set the file name of the application
                        process.StartInfo.FileName = "msiexec";
                        // Removes the registered product by its code and waits for that to finish
                        // before the fresh install below starts.
                        process.StartInfo.Arguments = "/x {5B16DC88-178A-4331-84BA-3C7FD7DCF5E7}";

                        if (process.Start())
                        {
                            // and wait indefinitely for it to
                            // finish
                            process.WaitForExit();
                        }
                        process.Dispose();
                    }
                    using (Process process = new Process())
                    {
                        // set the file name of the application
                        process.StartInfo.FileName = "msiexec";
                        process.StartInfo.Arguments = "/i \"" + dir + "mceIXNELIX.msi\"";

                        // start the process
                        if (process.Start())
                        {
                            // and wait indefinitely for it to
                            // finish
                            process.WaitForExit();
                        }
                        process.Dispose();
                    }
                }
                else
                {
                    using (Process process = new Process())
                    {
                        // set the file name of the application
                        process.StartInfo.FileName = "msiexec";
                        // REINSTALL=ALL reinstalls every feature. In REINSTALLMODE, v runs from
                        // the source and recaches the package, o replaces older files, m and u
                        // rewrite machine and user registry data, and s redoes shortcuts.
                        process.StartInfo.Arguments = "/i \"" + dir + "mceIXNELIX.msi\" " + "REINSTALL=ALL REINSTALLMODE=vomus";

                        // start the process
                        if (process.Start())
                        {
                            // and wait indefinitely for it to
                            // finish
                            process.WaitForExit();
                        }
                        process.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the ProductVersion of the file the loader service's ImagePath points to, or null
        /// when a step inside the try fails.
        /// </summary>
        public static Version GetInstalledVersion()
        {
            RegistryKey key = Registry.LocalMachine;

            RegistryKey system = key.OpenSubKey("SYSTEM", false);
            RegistryKey controlSet = system.OpenSubKey("CurrentControlSet", false);
            RegistryKey services = controlSet.OpenSubKey("Services", false);
            
            // A missing service key makes service null, so GetValue throws and the catch returns
            // null. An unparsable ProductVersion string also ends in null.
            try
            {
                RegistryKey service = services.OpenSubKey("Zenvovex.mceIXNELIX.LoaderService", false);
                // The quotes that often wrap ImagePath are stripped so GetVersionInfo receives a
                // bare file path.
                string imagePath = service.GetValue("ImagePath").ToString().Replace("\"", "").Replace("\\\\", "");
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(imagePath);
                return new Version(fvi.ProductVersion);
            }
            catch
            {
                return null;
            }
        }
    }
}
