using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace IWebClient
{
    public class WebApp
    {

        private EAuthLogin _eAuth;
        private IExtendedWebBrowserForm _browser;
        private IWin32Window _owner;
        private IWin32Window _originalParentOwner;
        private Boolean _modal ;
        private Boolean _navigating;

        /// <summary>
        /// Creates a new WebApp, creating a new authenticator.
        /// </summary>
        public WebApp()
        {
            _eAuth = new EAuthLogin();
            _owner = null;
            _modal = false;
            _navigating = false;
        }

        /// <summary>
        ///  Creates a new WebApp, tied to an existing authenticator.
        /// </summary>
        /// <param name="eAuth"></param>
        public WebApp(EAuthLogin eAuth)
        { 
            _eAuth = eAuth;
            _owner = null;
            _modal = false;
            _navigating = false;
        }

        /// <summary>
        /// Creates a new WebApp, tied to an existing authenticator, and navigates to the specified page.
        /// </summary>
        /// <param name="eAuth"></param>
        /// <param name="url"></param>
        public WebApp(EAuthLogin eAuth, string url)
        {
            _eAuth = eAuth;
            _owner = null;
            _modal = false;
            _navigating = false;
            Navigate(url);
        }

        /// <summary>
        /// Creates a new WebApp, tied to an existing authenticator and is modal or not.
        /// </summary>
        /// <param name="eAuth"></param>
        /// <param name="modal"></param>
        public WebApp(EAuthLogin eAuth, Boolean modal)
        {
            _eAuth = eAuth;
            _owner = null;
            _modal = modal;
            _navigating = false;
        }

        /// <summary>
        /// Creates a new WebApp, tied to an existing authenticator, with a parent windows, and is modal or not.
        /// </summary>
        /// <param name="eAuth"></param>
        /// <param name="modal"></param>
        /// <param name="owner"></param>
        public WebApp(EAuthLogin eAuth, Boolean modal, IWin32Window owner)
        {
            _eAuth = eAuth;
            _owner = owner;
            _modal = modal;
            _navigating = false;
        }

        /// <summary>
        /// Creates a new WebApp, tied to an existing authenticator, navigates to the specified page, and is modal or not.
        /// </summary>
        /// <param name="eAuth"></param>
        /// <param name="url"></param>
        /// <param name="modal"></param>
        public WebApp(EAuthLogin eAuth, string url, Boolean modal)
        {
            _eAuth = eAuth;
            _owner = null;
            _modal = modal;
            _navigating = false;
            Navigate(url);
        }

        /// <summary>
        /// Creates a new WebApp, tied to an existing authenticator, navigates to the specified page, with a parent windows, and is modal or not.
        /// </summary>
        /// <param name="eAuth"></param>
        /// <param name="url"></param>
        /// <param name="modal"></param>
        /// <param name="owner"></param>
        public WebApp(EAuthLogin eAuth, string url, Boolean modal, IWin32Window owner)
        {
            _eAuth = eAuth;
            _owner = owner;
            _modal = modal;
            _navigating = false;
            Navigate(url);
        }

        // jvm cannot be loaded by JInitiator 1.3.2.11's HTML 4.01 applet tag functionality - so copy file to the location JInitiator wants
        private void CopyJVMFile()
        {
            try
            {
                string fileName = "jvm.dll";
                string sourcePath = @"C:\zaldevia\dorrero\I-Web\IWebClient";
                string destPath = @"C:\Program Files\Oracle\JInitiator 1.3.1.22\bin\hotspot";

                string sourceFile = System.IO.Path.Combine(sourcePath, fileName);
                string destFile = System.IO.Path.Combine(destPath, fileName);

                if (System.IO.Directory.Exists(destPath))
                {
                    System.IO.File.Copy(sourceFile, destFile, true);
                }
            }
            catch (Exception e)
            {
                Debugger.Log(1, "WebApp.CopyJVMFile", "WebApp.CopyJVMFile error: " + e.Message);
            }
        }
        
        /// <summary>
		/// Updates jinitiator config file to ensure jdk 1.6 ran by iwebclient applet
		/// </summary>
		private void JInitiatorConfig()
		{
			const string fileName = "properties13122";
			const string markerFileName = "iwebclient.txt";
			const string paramString = "-Xmx32m";
            Boolean change = false;
			try
			{
				string userProfilePath = Environment.GetEnvironmentVariable( "USERPROFILE" ) ;
				string destFolder = System.IO.Path.Combine( userProfilePath, ".jinit" );
				string markerFilePath = System.IO.Path.Combine( destFolder, markerFileName );
				string filePath = System.IO.Path.Combine( destFolder, fileName );
				if( !System.IO.Directory.Exists( destFolder ) )
				{
					//On windows 7 family, user must run as Administrator the first time to create folder - thereafter, program will run as normal limited user need to modify 
					//properties13122 Administrator must run the program once to create the .jinit directory in its profile
					//so programmatically create folder just as an aid to the program to work as normal limited user
					System.IO.Directory.CreateDirectory( destFolder );
				}
				if(!System.IO.File.Exists( markerFilePath ) )
				{
					if( System.IO.File.Exists( filePath ) )
					{
						string sourceContent = System.IO.File.ReadAllText( filePath ) ;
						if( !sourceContent.Contains( paramString ) )
						{
							//-Xmx32m will assure jvm supports higher jdk ran from jwebclient. because old jdks used -Xmx128m. jinitiator is the layer that overrides the lower
							string tempFilePath = System.IO.Path.Combine( destFolder, "x" ) ;

							System.IO.StreamReader sr = new System.IO.StreamReader( filePath );
							System.IO.StreamWriter sw = System.IO.File.CreateText( tempFilePath );
							string line;
							while( ( line = sr.ReadLine() ) != null)
							{
								if( line.Contains( "javaplugin.jre.params" ) )
								{
                                    sw.WriteLine("javaplugin.jre.params=" + paramString);
								}
								else
								{
									sw.WriteLine(line);
								}
							}
							sw.Close();
							sr.Close();
							System.IO.File.Replace( tempFilePath, filePath, filePath + ".bak" );
                            change = true;
						}
					}
					else
					{
						//file does not exist - either user never ran iwebclient applet before or somehow Activator deleted Users/{USER}/.jinit/properties13122- whatever reason - to create a default properties13122 file	
						System.IO.StreamWriter sw = System.IO.File.CreateText(filePath);
						sw.WriteLine( "# JInitiator Properties" );
						sw.WriteLine( "# DO NOT EDIT THIS FILE.  It is machine generated." );
						sw.WriteLine( "# Use the Activator Control Panel to edit properties." );
						sw.WriteLine( "#" );
						sw.WriteLine( "#" + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() );
						sw.WriteLine( "javaplugin.jre.path=Default" );
						sw.WriteLine( "javaplugin.proxy.usebrowsersettings=true" );
						sw.WriteLine( "javaplugin.enabled=true" );
						sw.WriteLine( "javaplugin.exception=false" );
						sw.WriteLine( "javaplugin.debug.mode=false" );
						sw.WriteLine( "javaplugin.classloader.cache.enabled=true" );
						sw.WriteLine( "javaplugin.proxy.forallprotocols=false" );
						sw.WriteLine( "javaplugin.jre.params=-Xmx32m" );
						sw.WriteLine( "javaplugin.jre.type=Default" );
						sw.WriteLine( "javaplugin.console=false" );
						sw.WriteLine( "javaplugin.jit.enabled=true" );
						sw.Close();
                        change = true;
					}
                    if( change )
                    {
						//create marker file encoding when iwebclient last made change
						System.IO.StreamWriter markerFileSW = System.IO.File.CreateText( markerFilePath ) ; 
						markerFileSW.WriteLine( "iwebclient updated jinitiator config on " + DateTime.Now.ToShortDateString() + DateTime.Now.ToShortTimeString() );
						markerFileSW.Close();
					}
				}
			}
			catch( Exception e )
			{
				Debugger.Log( 1, "WebApp.JInitiatorConfig", "WebApp.JInitiatorConfig error: " + e.Message );
			}
		}

        /// <summary>
        /// Close the underlying browser window.
        /// </summary>
        public void Close()
        {
            if (_browser != null)
            {
                Form f = (Form)_browser;
                f.Close();
            }
        }

        /// <summary>
        /// Get or set the URL in the browser.
        /// </summary>
        public string URL
        {
            get
            {
                try
                {
                    return _browser.ExtendedWebBrowserControl().Url.ToString();
                }
                catch 
                {
                    return "";
                }
            }
            set
            {
                _navigating = false;
                Navigate(value);
            }
        }

        /// <summary>
        /// Flexible overload for navigating to a URL.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="modal"></param>
        /// <param name="owner"></param>
        public void Navigate(string url, Boolean modal, IWin32Window owner)
        {
            _modal = modal;
            _owner = owner;
            _navigating = false;
            Navigate(url);
        }
        
        /// <summary>
        /// Navigate to a URL.
        /// </summary>
        /// <param name="url"></param>
        public void Navigate(string url)
        {
            CopyJVMFile();
            JInitiatorConfig();

            if (_originalParentOwner == null)
            {
                _originalParentOwner = _owner;
            }

            if (_eAuth != null)
            {
                if (_modal)
                {
                    _eAuth._Owner = _originalParentOwner;
                }
                else
                {
                    _eAuth._Owner = null;
                }

                if (_owner != null)
                {
                    _eAuth._Owner = _owner;
                }

                _eAuth._Modal = _modal;
            }

            if (_navigating == false)
            {
                try
                {
                    _navigating = true;

                    if (_browser == null)
                    {
                        if (_eAuth != null)
                        {
                            _browser = _eAuth.browserForm();
                        }
                        else
                        {
                            _browser = new ExtendedWebBrowserForm();
                        }
                    }

                    url = url.Replace("gotoform.html", "redirtoform.htm");
                    _browser.Navigate(url);
                }
                catch( Exception e)
                {
                    throw e;
                }
                finally
                {
                    _navigating = false;
                }
            }
        }
    }
}
