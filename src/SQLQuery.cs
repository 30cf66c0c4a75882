/*
 * Public entry point for queries through the application-ID service. Construction resolves an
 * environment name from the argument, from the default marked in servers.xml, or from a picker
 * dialog. It then looks up that environment's webservice URL and builds a SQLQueryCore pointed at
 * it. The query methods and Environment only forward to that core or report the resolved name.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace IWebClient
{
	/// <summary>
	/// Utility class to query a web service for data from a public (non-eAuth secured) RDBMS
	/// </summary>
	public class SQLQuery
	{
		private SQLQueryCore sqlCore;
		private string _envName;

		/// <summary>
		/// Called internally by the other constructors to setup the database connection
		/// </summary>
		/// <param name="AppKey"></param>
		/// <param name="EnvName"></param>
		/// <param name="DefaultEnv"></param>
		private void InitClass(string AppKey, string EnvName, bool DefaultEnv)
		{
			string url = null;

			XmlLib xml = new XmlLib();
			// The (AppKey, false) constructor passes a null name and false, so it always reaches
			// the dialog below.
			if (DefaultEnv == true) EnvName = xml.DefaultEnv;

			if (EnvName == null)
			{
				IWebServers ienv = new IWebServers();
				ienv.InitForm(xml);
				ienv.ShowDialog();
				if (ienv.DialogResult == DialogResult.Cancel)
				{
					// nothing valid was found, exit (user looking to cancel, so dispose of the dialog and close it) the authentication process
					ienv.Close();
					ienv.Dispose();
					ienv = null;
					// Returning here leaves sqlCore and _envName null, so the query methods later
					// throw NullReferenceException.
					return;
				}
				EnvName = ienv.ENV;
				ienv.Dispose();
				ienv.Close();
				ienv = null;
			}

			// retrieve the URL
			if (EnvName != null)
			{
				// Looked up case-insensitively among the Server entries. The result is null if the
				// name is unknown or has no webservice attribute, and the check below then fails.
				url = xml.GetAttribute("webservice", EnvName);
			}
			else
			{
				throw new Exception("SQLQuery requires a valid Environment");
			}

			if (url != null && url.Trim().Length > 0)
			{
				sqlCore = new SQLQueryCore(AppKey);
				// Assigned as the base: the setter appends the service name that the SQLQueryCore
				// constructor read from settings.
				sqlCore.ServiceBaseURL = url;
			}
			else
			{
				throw new Exception("SQLQuery URL is invalid: " + url);
			}

			// Set only once a core exists, so Environment reports a name only for a usable
			// instance.
			_envName = EnvName;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="AppKey">applicaiton id to pass to server</param>
		/// <param name="EnvName">environment name for the web service</param>
		public SQLQuery(string AppKey, string EnvName)
		{
			InitClass(AppKey, EnvName, false);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="AppKey">applicaiton id to pass to server</param>
		/// <param name="DefaultEnv">flag to use the default environment name for the web service</param>
		public SQLQuery(string AppKey, bool DefaultEnv)
		{
			InitClass(AppKey, null, DefaultEnv);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="AppKey">applicaiton id to pass to server</param>
		public SQLQuery(string AppKey)
		{
			InitClass(AppKey, null, true);
		}

		#region query methods

		/// <summary>
		/// Returns a string based upon the first column in the recordset returned from the sql query statement
		/// </summary>
		/// <param name="sql">SQL query that returns a recordset</param>
		/// <returns></returns>
		public string GetStringValue(string sql)
		{
			return sqlCore.GetStringValue(sql);
		}

		/// <summary>
		/// Returns an ArrayList of string values of the first column in the recordset returned from the sql query statement
		/// </summary>
		/// <param name="sql">SQL query that returns a recordset</param>
		/// <returns></returns>
		public ArrayList GetStringValues(string sql)
		{
			return sqlCore.GetStringValues(sql);
		}

		/// <summary>
		/// Returns an ADO.NET DataTable of the SQL using the web service 
		/// </summary>
		/// <param name="sql">SQL query string</param>
		/// <returns></returns>
		public DataTable GetDataTable(string sql)
		{
			return sqlCore.GetDataTable(sql);
		}
		#endregion

		/// <summary>
		/// Indicates which I-Web database is being queried
		/// </summary>
		public string Environment
		{
			get
			{
				return this._envName;
			}
		}
	}
}
