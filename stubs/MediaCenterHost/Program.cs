// Example host: does the part of Windows Media Center (the host program, not rebuilt here) that
// starts the add-in, and no more. Start the stand-in web service (stubs/ChannelsWS) first.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.MediaCenter.Hosting;
using Microsoft.Win32;
using Zenvovex.mceIXNELIX.Application;

namespace MediaCenterHost
{
    class Program
    {
        static void Main(string[] args)
        {
            // As the installer does: the loader service is registered at a file in this folder,
            // where the add-in and its data files are, so the add-in finds its data here.
            using (RegistryKey service = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\Zenvovex.mceIXNELIX.LoaderService"))
            {
                service.SetValue("ImagePath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zenvovex.mceIXNELIX.LoaderService.exe"));
            }

            MyAddIn addIn = new MyAddIn();
            addIn.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            addIn.Launch(new AddInHost());
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            addIn.Uninitialize();
        }
    }
}
