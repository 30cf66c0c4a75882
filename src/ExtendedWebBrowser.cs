/*
 * A WebBrowser that also raises the engine's download-complete, new-window and window-closing
 * events, and hands out the engine's automation object. On Windows these come from the control's
 * DWebBrowserEvents2 connection point and its IWebBrowser2; where there is no browser engine, as
 * under Mono, the window shows no page and these events never fire.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IWebClient
{
    /// <summary>
    /// WebBrowser with the events that ExtendedWebBrowserForm subscribes to.
    /// </summary>
    public class ExtendedWebBrowser : WebBrowser
    {
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// A navigation has finished, was halted or failed.
        /// </summary>
        public event EventHandler DownloadComplete;

        /// <summary>
        /// The page asks for a new window; handlers may cancel it or hand in the new window's browser.
        /// </summary>
        public event EventHandler<BrowserExtendedNavigatingEventArgs> StartNewWindow;

        /// <summary>
        /// The page asks for its window to be closed.
        /// </summary>
        public event EventHandler Quit;

        /// <summary>
        /// The engine's automation object (IWebBrowser2.Application), handed back for a new window.
        /// </summary>
        public object Application
        {
            get { return ((IWebBrowser2)this.ActiveXInstance).Application; }
        }

        protected override void CreateSink()
        {
            base.CreateSink();
            cookie = new AxHost.ConnectionPointCookie(this.ActiveXInstance, new EventSink(this), typeof(DWebBrowserEvents2));
        }

        protected override void DetachSink()
        {
            if (cookie != null)
            {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }

        protected virtual void OnDownloadComplete(EventArgs e)
        {
            if (DownloadComplete != null) DownloadComplete(this, e);
        }

        protected virtual void OnStartNewWindow(BrowserExtendedNavigatingEventArgs e)
        {
            if (StartNewWindow != null) StartNewWindow(this, e);
        }

        protected virtual void OnQuit(EventArgs e)
        {
            if (Quit != null) Quit(this, e);
        }

        /// <summary>
        /// Receives the engine's events and raises them on the browser.
        /// </summary>
        [ClassInterface(ClassInterfaceType.None)]
        private class EventSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private ExtendedWebBrowser browser;

            public EventSink(ExtendedWebBrowser browser)
            {
                this.browser = browser;
            }

            public void DownloadComplete()
            {
                browser.OnDownloadComplete(EventArgs.Empty);
            }

            public void NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
            {
                BrowserExtendedNavigatingEventArgs args = new BrowserExtendedNavigatingEventArgs(new Uri(bstrUrl));
                browser.OnStartNewWindow(args);
                Cancel = args.Cancel;
                ppDisp = args.AutomationObject;
            }

            public void WindowClosing(bool IsChildWindow, ref bool Cancel)
            {
                // the hosting form closes itself in its Quit handler
                Cancel = true;
                browser.OnQuit(EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A new-window request: the address asked for, and the browser that should take it.
    /// </summary>
    public class BrowserExtendedNavigatingEventArgs : CancelEventArgs
    {
        private Uri _url;

        public BrowserExtendedNavigatingEventArgs(Uri url)
        {
            _url = url;
        }

        /// <summary>
        /// The address the new window is to load.
        /// </summary>
        public Uri Url
        {
            get { return _url; }
        }

        /// <summary>
        /// The automation object of the browser that takes the new window; null lets the engine open its own.
        /// </summary>
        public object AutomationObject { get; set; }
    }

    /// <summary>
    /// The engine's event interface, as far as ExtendedWebBrowser listens to it; public so that COM
    /// can call the sink through it.
    /// </summary>
    [ComImport, Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DWebBrowserEvents2
    {
        [DispId(104)]
        void DownloadComplete();

        [DispId(273)]
        void NewWindow3([In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object ppDisp, [In, Out] ref bool Cancel, uint dwFlags, [MarshalAs(UnmanagedType.BStr)] string bstrUrlContext, [MarshalAs(UnmanagedType.BStr)] string bstrUrl);

        [DispId(263)]
        void WindowClosing(bool IsChildWindow, [In, Out] ref bool Cancel);
    }

    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    internal interface IWebBrowser2
    {
        [DispId(200)]
        object Application { [return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
