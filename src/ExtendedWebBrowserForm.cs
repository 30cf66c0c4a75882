/*
 * Hosts a browser control in its own window, follows its page loads and turns every request for a
 * new window into another instance of this form. New-window requests arrive in the StartNewWindow
 * handler. That handler either cancels the request and builds a form from the URL in the clicked
 * element's markup, or builds a form on a blank page and hands that form's browser back to the
 * request, which then loads the requested URL into it. Both of those constructors copy the current
 * cookie across, pump messages until the page finishes loading, and then show the window.
 * Navigated resizes the window once from width= and height= in the address, and the load handlers
 * keep the title in line with the page.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace IWebClient
{
    /// <summary>
    /// ExtendedWebBrowserForm Class
    ///
    /// Description:                Class encapsulates the initialization and event handling
    ///                             logic for the Extended Web Browser User Control.
    /// </summary>
    public class ExtendedWebBrowserForm : Form, IExtendedWebBrowserForm
    {
        private System.ComponentModel.IContainer components = null;
        private ExtendedWebBrowser extendedWebBrowser1;
        /// <summary>
        /// Allows only one resize from the address per window. StartNewWindow clears it, so this
        /// form can resize again on its next navigation.
        /// </summary>
        private bool hasNavigated;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Besides the layout, this wires the six browser events that the handlers below depend on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedWebBrowserForm));
            this.extendedWebBrowser1 = new IWebClient.ExtendedWebBrowser();
            this.SuspendLayout();
            // 
            // extendedWebBrowser1
            // 
            this.extendedWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedWebBrowser1.Location = new System.Drawing.Point(0, 0);
            this.extendedWebBrowser1.Margin = new System.Windows.Forms.Padding(2);
            this.extendedWebBrowser1.MinimumSize = new System.Drawing.Size(15, 16);
            this.extendedWebBrowser1.Name = "extendedWebBrowser1";
            this.extendedWebBrowser1.Size = new System.Drawing.Size(1016, 734);
            this.extendedWebBrowser1.TabIndex = 0;
            this.extendedWebBrowser1.DownloadComplete += new System.EventHandler(this.extendedWebBrowser1_DownloadComplete);
            this.extendedWebBrowser1.StartNewWindow += new System.EventHandler<BrowserExtendedNavigatingEventArgs>(this.extendedWebBrowser1_StartNewWindow);
            this.extendedWebBrowser1.Quit += new System.EventHandler(this.extendedWebBrowser1_Quit);
            this.extendedWebBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.extendedWebBrowser1_DocumentCompleted);
            this.extendedWebBrowser1.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.extendedWebBrowser1_Navigated);
            this.extendedWebBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.extendedWebBrowser1_Navigating);
            // 
            // ExtendedWebBrowserForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.extendedWebBrowser1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ExtendedWebBrowserForm";
            this.Text = "WebBrowserForm";
            this.ResumeLayout(false);
        }
        #endregion

        public ExtendedWebBrowserForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GetUrlFromTag returns "" when the text holds no http URL, so that is what gets
        /// navigated.
        /// </summary>
        public ExtendedWebBrowserForm(string url)
        {
            InitializeComponent();
            extendedWebBrowser1.Navigate(GetUrlFromTag(url));
        }

        /// <summary>
        /// Takes the raw markup of the clicked element as url. The form shows itself only after the
        /// page has loaded, so callers need not keep a reference. When no URL can be extracted,
        /// nothing loads and the form stays hidden.
        /// </summary>
        public ExtendedWebBrowserForm(string url, string cookie, WebBrowser pParent)
        {
            InitializeComponent();
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser: " + url);
            string tagUrl = GetUrlFromTag(url);
            if (tagUrl.Trim() != "")
            {
                // The blank page is loaded first so that a document exists before the real address
                // is set.
                extendedWebBrowser1.Url = new Uri("about:blank");
                while (extendedWebBrowser1.ReadyState != WebBrowserReadyState.Complete)
                { Application.DoEvents(); }
                Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser: starting to load " + url);

                // The cookie goes onto the blank page, before the real address is set.
                extendedWebBrowser1.Document.Cookie = cookie;
                extendedWebBrowser1.Url = new Uri(tagUrl);

                // Pumps the message queue until the page has fully loaded, so this constructor
                // returns only afterwards and other window messages are handled in the meantime.
                while (extendedWebBrowser1.ReadyState != WebBrowserReadyState.Complete)
                { Application.DoEvents(); }
                this.Show();
            }
        }

        /// <summary>
        /// Copies the parent's cookie onto the blank page before loading the target, then blocks on
        /// the message loop until loading is complete.
        /// </summary>
        public ExtendedWebBrowserForm(string url, WebBrowser pParent)
        {
            InitializeComponent();

            try
            {
                extendedWebBrowser1.ScriptErrorsSuppressed = true;
                extendedWebBrowser1.Url = new Uri("about:blank");
                while (extendedWebBrowser1.ReadyState != WebBrowserReadyState.Complete)
                { Application.DoEvents(); }

                extendedWebBrowser1.Document.Cookie = pParent.Document.Cookie;
                extendedWebBrowser1.Url = new Uri(url);

                while (extendedWebBrowser1.ReadyState != WebBrowserReadyState.Complete)
                { Application.DoEvents(); }

                this.Show();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private string GetDomain(string url)
        {
            string strDomain = "forest-agency.example";

            if (url.Contains("https"))
            {
                int iStart = url.IndexOf("https");
                int iEnd = url.IndexOf(".gov");
                strDomain = url.Substring(iStart + 8, iEnd - iStart - 4);
            }

            return strDomain;
        }

        ExtendedWebBrowser IExtendedWebBrowserForm.ExtendedWebBrowserControl()
        {
            return extendedWebBrowser1;
        }

        /// <summary>
        /// Shows the form and starts loading without waiting for the page to finish.
        /// </summary>
        void IExtendedWebBrowserForm.Navigate(string url)
        {
            this.Visible = true;
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.Navigate: " + url);
            extendedWebBrowser1.Navigate(GetUrlFromTag(url));
        }

        /// <summary>
        /// Unlike the interface version, this writes the cookie onto the current document first and
        /// then waits until loading completes.
        /// </summary>
        private void Navigate(string url, string cookie)
        {
            this.Visible = true;
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.Navigate: " + url);
            extendedWebBrowser1.Document.Cookie = cookie;
            extendedWebBrowser1.Navigate(GetUrlFromTag(url));

            while (extendedWebBrowser1.ReadyState != WebBrowserReadyState.Complete)
            { Application.DoEvents(); }
        }

        /// <summary>
        /// Runs only when the sender is an ExtendedWebBrowser. It disposes the control first, then
        /// closes and disposes the form itself.
        /// </summary>
        private void extendedWebBrowser1_Quit(object sender, EventArgs e)
        {
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.Quit");

            ExtendedWebBrowser b = sender as ExtendedWebBrowser;
            if (b == null)
                return;

            b.Dispose();
            this.Close();
            this.Dispose();
        }

        private void extendedWebBrowser1_DownloadComplete(object sender, EventArgs e)
        {
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.DownloadComplete");

            // Attaches a handler to each newly loaded document's window so that script errors are
            // marked handled instead of showing a dialog.
            extendedWebBrowser1.Document.Window.Error += new HtmlElementErrorEventHandler(Window_Error);
            this.Text = extendedWebBrowser1.Document.Title + " - ELDETIA Browser";
        }

        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.WindowError");
            // Ignore the error and suppress the error dialog box. 
            e.Handled = true;
        }

        private void extendedWebBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.DocumentCompleted");
            this.Text = extendedWebBrowser1.Document.Title + " - ELDETIA Browser";
        }

        /// <summary>
        /// Exceptions are rethrown to whoever raised the event.
        /// </summary>
        private void extendedWebBrowser1_StartNewWindow(object sender, BrowserExtendedNavigatingEventArgs e)
        {
            Debugger.Log(1, "ExtendedWebBrowser", "\nExtendedWebBrowser.StartNewWindow");

            try
            {
                Debugger.Log(1, "iwebclient", "\nstartnewwindow 1");
                hasNavigated = false;
                string tagUrl = "";
                string sTag = null;

                // When a link is clicked, the focused element's markup is read so that its URL can
                // be used instead of the requested one.
                if (extendedWebBrowser1 != null && extendedWebBrowser1.Document != null && extendedWebBrowser1.Document.ActiveElement != null)
                    sTag = extendedWebBrowser1.Document.ActiveElement.OuterHtml;

                Debugger.Log(1, "iwebclient", "\nstartnewwindow 2: stag = \n" + sTag);

                if (sTag != null)
                    tagUrl = GetUrlFromTag(sTag);

                Debugger.Log(1, "iwebclient", "\nurl context: \n" + e.Url.ToString() + "\ntag url:\n" + tagUrl);

                // Cancelling the request stops the control from opening its own window. The new
                // form navigates and shows itself using this document's cookie.
                if (tagUrl.Trim() != "")
                {
                    e.Cancel = true;
                    Debugger.Log(1, "iwebclient", "\nNewWindow outer: " + extendedWebBrowser1.Document.ActiveElement.OuterHtml);
                    Debugger.Log(1, "iwebclient", "\nNewWindow inner: " + extendedWebBrowser1.Document.ActiveElement.InnerHtml);
                    new ExtendedWebBrowserForm(extendedWebBrowser1.Document.ActiveElement.OuterHtml, extendedWebBrowser1.Document.Cookie, extendedWebBrowser1);
                }
                else
                {
                    // With no URL in the markup, a new form opens on a blank page with this
                    // document's cookie. Its browser's Application object is returned through
                    // AutomationObject so the pending window request, post data included, loads
                    // the requested address into that browser once. Script errors are turned back
                    // on for it.
                    ExtendedWebBrowserForm newForm = new ExtendedWebBrowserForm("about:blank", extendedWebBrowser1);
                    IExtendedWebBrowserForm newFormInterface = newForm;
                    ExtendedWebBrowser newBrowser = newFormInterface.ExtendedWebBrowserControl();
                    newBrowser.ScriptErrorsSuppressed = false;
                    e.AutomationObject = newBrowser.Application;
                }
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }

        private void extendedWebBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            Debugger.Log(1, "iwebclient", "\nNavigated " + extendedWebBrowser1.Url.ToString());
            this.Text = extendedWebBrowser1.Document.Title + " - ELDETIA Browser";

            try
            {
                string webAddress = extendedWebBrowser1.Url.ToString().ToLower();
                // The value is read from "width=" up to the next "&". For example,
                // "?width=400&height=800&x" gives 400 and 800, which become 500 by 800 after the
                // minimums below. If no "&" follows a value, Substring throws. The error is
                // logged, and because the flag is already set, the resize is not tried again.
                if (!hasNavigated && webAddress.Contains("width=") && webAddress.Contains("height="))
                {
                    hasNavigated = true;
                    int newWidth, newHeight;
                    string subStr = webAddress.Substring(webAddress.IndexOf("width=") + 6);
                    newWidth = Convert.ToInt32(subStr.Substring(0, subStr.IndexOf("&")));
                    subStr = webAddress.Substring(webAddress.IndexOf("height=") + 7);
                    newHeight = Convert.ToInt32(subStr.Substring(0, subStr.IndexOf("&")));

                    // Requested sizes are raised to at least 500 by 600. Larger values are kept
                    // unchanged.
                    int minWidth = 500;
                    int minHeight = 600;

                    newWidth = newWidth > minWidth ? newWidth : minWidth;
                    newHeight = newHeight > minHeight ? newHeight : minHeight;

                    Size = new Size(newWidth, newHeight);
                }
            }
            catch (Exception err)
            {
                Debugger.Log(1, "ExtendedWebBrowserForm", "ExtendedWebBrowserForm_Navigated() error: " + err.Message);
            }
        }

        /// <summary>
        /// The wait cursor set here is reset to the default in DocumentCompleted.
        /// </summary>
        private void extendedWebBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Debugger.Log(1, "iwebclient", "\nNavigating " + e.Url + " Target frame: " + e.TargetFrameName);
        }

        /// <summary>
        /// Private method extracting the first url in the tag.
        /// </summary>
        /// <param name="tagContainingURL"></param>
        /// <returns>string representing the url contained in tag</returns>
        private string GetUrlFromTag(string tagContainingURL)
        {
            string strURL = "";

            if (tagContainingURL == null)
                return strURL;

            try
            {
                // A string that already begins with http is returned whole.
                if (tagContainingURL.StartsWith("http"))
                {
                    strURL = tagContainingURL;
                }
                else if (tagContainingURL.Contains("http"))
                {

                    foreach (string str in tagContainingURL.Split('"'))
                    {
                        if (str.StartsWith("http"))
                        {
                            strURL = str;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                strURL = "";
            }

            return strURL;
        }
    }
}
