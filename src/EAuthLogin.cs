/*
 * Signs a user in at the eAuth address of the default environment in servers.xml and keeps the UMA
 * token that the sign-in answers, for secure queries through SQLQuerySecure. It also owns the one
 * browser window that the WebApp pages of this login share.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace IWebClient
{
    /// <summary>
    /// eAuth sign-in for secure queries and the browser window of WebApp
    /// </summary>
    public class EAuthLogin
    {
        internal IWin32Window _Owner;
        internal bool _Modal;
        internal string _sqlservice;
        private ExtendedWebBrowserForm _browserForm;

        /// <summary>
        /// Constructor; the login is not authenticated until EAuthenticate succeeds.
        /// </summary>
        public EAuthLogin()
        {
        }

        /// <summary>
        /// True once EAuthenticate has succeeded
        /// </summary>
        public bool Authenticated { get; private set; }

        /// <summary>
        /// The signed-in user
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// The token that the sign-in answered, sent with every secure query
        /// </summary>
        public string UMAToken { get; private set; }

        /// <summary>
        /// Signs in at the default environment of servers.xml
        /// </summary>
        /// <param name="userName">eAuth user name</param>
        /// <param name="password">eAuth password</param>
        public void EAuthenticate(string userName, string password)
        {
            XmlLib xml = new XmlLib();
            string eauthURL = xml.GetAttribute("eauth");
            if (eauthURL == null || eauthURL.Trim().Length == 0)
            {
                throw new eAuthException("No eAuth sign-in address for the default environment in " + xml.GetXmlFile());
            }

            string token;
            try
            {
                using (WebClient client = new WebClient())
                {
                    NameValueCollection fields = new NameValueCollection();
                    fields.Add("username", userName);
                    fields.Add("password", password);
                    token = Encoding.UTF8.GetString(client.UploadValues(eauthURL, "POST", fields));
                }
            }
            catch (WebException ex)
            {
                throw new eAuthException("eAuth sign-in failed: " + ex.Message);
            }

            UserName = userName;
            UMAToken = token;
            _sqlservice = xml.GetAttribute("webservice") + IWebClient.Properties.Settings.Default.SQLServiceSecure_Name;
            Authenticated = true;
        }

        /// <summary>
        /// Returns an ADO.NET DataTable of the SQL using the secure web service
        /// </summary>
        /// <param name="sql">SQL query string</param>
        /// <returns></returns>
        public DataTable GetDataTable(string sql)
        {
            return new SQLQuerySecure(this).GetDataTable(sql);
        }

        /// <summary>
        /// The login's browser window, created on first use and again once it has been closed.
        /// _Owner and _Modal, set by WebApp just before, give it its owner and keep that owner
        /// disabled until it closes.
        /// </summary>
        internal IExtendedWebBrowserForm browserForm()
        {
            if (_browserForm == null || _browserForm.IsDisposed)
            {
                _browserForm = new ExtendedWebBrowserForm();
            }

            Form owner = _Owner as Form;
            if (owner != null)
            {
                _browserForm.Owner = owner;
                if (_Modal)
                {
                    owner.Enabled = false;
                    _browserForm.FormClosed += delegate { owner.Enabled = true; };
                }
            }
            return _browserForm;
        }
    }
}
