/*
 * What WebApp needs of a browser window: its browser control, and a Navigate that shows the window
 * and starts loading a page.
 */
namespace IWebClient
{
    /// <summary>
    /// Implemented by ExtendedWebBrowserForm; EAuthLogin hands one out to WebApp.
    /// </summary>
    public interface IExtendedWebBrowserForm
    {
        /// <summary>
        /// The browser control that the window hosts.
        /// </summary>
        ExtendedWebBrowser ExtendedWebBrowserControl();

        /// <summary>
        /// Shows the window and starts loading the page at url.
        /// </summary>
        void Navigate(string url);
    }
}
