/*
 * Adds post-install steps to an installer that the install framework discovers through the
 * RunInstaller attribute. After the base install finishes, it builds a localhost address from the
 * VDIR install parameter. It writes that address as an Internet shortcut on the desktop and in a
 * SmartGrid folder under the Programs menu, then opens index.htm there in Internet Explorer.
 */
using System; 
using System.IO;
using System.Collections; 
using System.ComponentModel; 
using System.Configuration.Install; 
using System.Diagnostics; 
namespace WebSetUpComponent
{ 
   [ RunInstaller(true) ] 
   public class Installer1 : System.Configuration.Install.Installer 
   { 
      private System.ComponentModel.Container components = null; 
      public Installer1() 
      { 
         // This call is required by the Designer. 
         InitializeComponent(); 
      } 
      protected override void Dispose( bool disposing ) 
      { 
						// Clean up any resources being used. 
         if( disposing ) 
         { 
            if (components != null) 
            { 
               components.Dispose(); 
            } 
         } 
      base.Dispose( disposing ); 
      } 
      #region Component Designer generated code   
      // Required by the Designer 
      private void InitializeComponent() 
      { 
      } 
      #endregion   
      protected override void OnAfterInstall( IDictionary savedState ) 
      { 
         // The base call comes first so AfterInstall event handlers run before the shortcuts are
         // written.
         base.OnAfterInstall(savedState);   
         // Create web.Browser shortcut on desktop 
         string vdir = "http://localhost/" + Context.Parameters["VDIR"] + "/"; 
         string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop); 
         FileInfo favorite = new FileInfo(path + "\\SmartGrid Samples.url"); 
         // CreateText overwrites any existing file, so reinstalling replaces the shortcut.
         using(StreamWriter sw = favorite.CreateText())   
         { 
            sw.WriteLine("[InternetShortcut]"); 
            sw.WriteLine("URL=" + vdir); 
         }   
         // Create web.Browser shortcut in the Programs menu 
         path = Environment.GetFolderPath(Environment.SpecialFolder.Programs); 

         // create sub-folder 
         System.IO.Directory.CreateDirectory(path + "/SmartGrid/"); 
         // CreateDirectory leaves an existing folder untouched, so repeat installs do not fail
         // here.
         path += "/SmartGrid/";   

         favorite = new FileInfo(path + "\\SmartGrid Samples.url"); 
         using(StreamWriter sw = favorite.CreateText()) 
         { 
            sw.WriteLine("[InternetShortcut]"); 
            sw.WriteLine("URL=" + vdir); 
         }   
         // Start IE after the instalations 
         Process.Start("IExplore.exe", "http://localhost/" + Context.Parameters["VDIR"] + "/index.htm"); 
      } 
   } 
} 
