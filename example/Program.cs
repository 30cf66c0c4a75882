/*
 * Example client of IWebClient.dll: queries the default environment of the user's servers.xml
 * through SQLQuery, signs in with EAuthLogin and runs the same SQL through the secure service,
 * then opens a page in the library's browser window and runs until that window is closed.
 * Usage: IWebClient.Example.exe APP_ID USER PASSWORD SQL URL
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace IWebClient.Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string appId = args[0], user = args[1], password = args[2], sql = args[3], url = args[4];

            SQLQuery query = new SQLQuery(appId);
            Console.WriteLine("Environment: " + query.Environment);
            Console.WriteLine("GetStringValue: " + query.GetStringValue(sql));
            Console.WriteLine("GetStringValues: " + string.Join(", ", query.GetStringValues(sql).ToArray()));
            Console.WriteLine("GetDataTable:");
            PrintRows(query.GetDataTable(sql));

            EAuthLogin login = new EAuthLogin();
            login.EAuthenticate(user, password);
            Console.WriteLine("Signed in as " + login.UserName + "; secure GetDataTable:");
            PrintRows(login.GetDataTable(sql));

            new WebApp(login, url);
            Console.WriteLine("Browser window open at " + url + "; close it to end.");
            Application.Run(Application.OpenForms.OfType<ExtendedWebBrowserForm>().Single());
        }

        private static void PrintRows(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                Console.WriteLine("  " + string.Join(" | ", row.ItemArray.Select(v => v is DBNull ? "" : (string)v)));
            }
        }
    }
}
