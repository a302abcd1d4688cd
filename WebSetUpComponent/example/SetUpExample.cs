using System;
using System.Collections;
using System.Configuration.Install;

namespace WebSetUpComponent
{
   /// <summary>
   /// Does what a setup program does with Installer1 after it installs the site, and no more:
   /// each /NAME=value argument goes into Context.Parameters, then the after-install step runs.
   /// </summary>
   public class SetUpExample : Installer1
   {
      public static void Main(string[] args)
      {
         SetUpExample installer = new SetUpExample();
         installer.Context = new InstallContext();
         foreach(string arg in args)
         {
            int i = arg.IndexOf('=');
            if(arg.StartsWith("/") && i > 1)
            {
               installer.Context.Parameters[arg.Substring(1, i - 1)] = arg.Substring(i + 1);
            }
         }
         installer.OnAfterInstall(new Hashtable());
      }
   }
}
