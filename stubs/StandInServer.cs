/*
 * Stand-in for the services that IWebClient calls and that can't be had here: the application-ID
 * SOAP query service (WSDataAccessByAppID), the secure SOAP query service (WSFSPublicQueryUMA) and
 * the eAuth sign-in. It listens on localhost only, on the port given as its argument, and runs
 * every query it is sent, as given, against an in-memory SQLite database built from standin.sql.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using Mono.Data.Sqlite;

namespace IWebClient.StandIn
{
    /// <summary>
    /// Answers the sign-in and the two SOAP query operations, one request at a time.
    /// </summary>
    public class StandInServer : IDisposable
    {
        private const string SignInPath = "/eauth/login";
        private const string AppIDService = "fs_public.webService:WSDataAccessByAppID";
        private const string SecureService = "fs_public.webService:WSFSPublicQueryUMA";

        private readonly HttpListener listener = new HttpListener();
        private readonly SqliteConnection db;
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            using (new StandInServer(port))
            {
                Console.WriteLine("Stand-in server listening on http://localhost:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public StandInServer(int port)
        {
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "standin.sql"));
            using (SqliteCommand cmd = new SqliteCommand(script, db))
            {
                cmd.ExecuteNonQuery();
            }

            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
            db.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed
                }

                using (HttpListenerResponse response = context.Response)
                {
                    string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string answer = null;
                    if (context.Request.HttpMethod != "POST")
                        response.StatusCode = 404;
                    else if (path.EndsWith(SignInPath))
                        answer = SignIn(HttpUtility.ParseQueryString(body), response);
                    else if (path.EndsWith(AppIDService) || path.EndsWith(SecureService))
                    {
                        answer = Soap(body, path.EndsWith(SecureService));
                        response.ContentType = "text/xml; charset=utf-8";
                    }
                    else
                        response.StatusCode = 404;

                    if (answer != null)
                    {
                        byte[] bytes = new UTF8Encoding(false).GetBytes(answer);
                        response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the user name and password fields against the users table; answers a new token for
        /// that user, or refuses with 401.
        /// </summary>
        private string SignIn(System.Collections.Specialized.NameValueCollection fields, HttpListenerResponse response)
        {
            using (SqliteCommand cmd = new SqliteCommand("SELECT COUNT(*) FROM users WHERE user_name = @user AND password = @password", db))
            {
                cmd.Parameters.AddWithValue("@user", fields["username"] ?? "");
                cmd.Parameters.AddWithValue("@password", fields["password"] ?? "");
                if (Convert.ToInt32(cmd.ExecuteScalar()) != 1)
                {
                    response.StatusCode = 401;
                    return "The user name or password is not valid.";
                }
            }
            string token = Guid.NewGuid().ToString("N");
            tokens[fields["username"]] = token;
            return token;
        }

        /// <summary>
        /// Reads QryIn from the SOAP request, checks the application ID or the user's token, runs
        /// StrQuery and answers QryResult/StrXML in the operation's own namespace.
        /// </summary>
        private string Soap(string body, bool secure)
        {
            XElement qryIn = XDocument.Parse(body).Descendants().First(e => e.Name.LocalName == "QryIn");
            Func<string, string> field = name => (string)qryIn.Elements().FirstOrDefault(e => e.Name.LocalName == name);

            string strXML;
            if (secure)
            {
                string token;
                string user = field("UserId") ?? "";
                strXML = tokens.TryGetValue(user, out token) && token == field("Token")
                    ? RunQuery(field("StrQuery"))
                    : ErrorDocument("The token is not valid for user " + user);
            }
            else
            {
                using (SqliteCommand cmd = new SqliteCommand("SELECT COUNT(*) FROM applications WHERE app_id = @appid", db))
                {
                    cmd.Parameters.AddWithValue("@appid", field("AppID") ?? "");
                    strXML = Convert.ToInt32(cmd.ExecuteScalar()) == 1
                        ? RunQuery(field("StrQuery"))
                        : ErrorDocument("Not a valid Application ID");
                }
            }

            XName operation = qryIn.Parent.Name;
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            return new XDocument(
                new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                    new XElement(soap + "Body",
                        new XElement(operation.Namespace + (operation.LocalName + "Response"),
                            new XElement("QryResult", new XElement("StrXML", strXML)))))).ToString();
        }

        /// <summary>
        /// The rows of the query as ROWSET/ROW/column elements, values as raw text; no rows or an
        /// SQL error or a text SQLite will not run give an error document.
        /// </summary>
        private string RunQuery(string sql)
        {
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\"?><ROWSET>");
            int rows = 0;
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, db))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows++;
                        xml.Append("<ROW>");
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string column = XmlConvert.EncodeLocalName(reader.GetName(i));
                            xml.Append("<" + column + ">");
                            if (!reader.IsDBNull(i))
                                xml.Append(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                            xml.Append("</" + column + ">");
                        }
                        xml.Append("</ROW>");
                    }
                }
            }
            catch (Exception ex) when (ex is SqliteException || ex is ArgumentException)
            {
                return ErrorDocument(ex.Message);
            }
            return rows == 0 ? ErrorDocument("Query returned no rows") : xml.Append("</ROWSET>").ToString();
        }

        private static string ErrorDocument(string message)
        {
            return "<?xml version=\"1.0\"?><ERROR><MESSAGE>" + message + "</MESSAGE></ERROR>";
        }
    }
}
