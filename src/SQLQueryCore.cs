/*
 * Runs SQL text against one of two SOAP services and turns the XML reply into a single value, a
 * column list or a string-typed DataTable. The constructor picks the mode: an authenticated
 * EAuthLogin selects the secure client, which sends a user name and token, and an application ID
 * selects the app client. The address must be set through ServiceURL or ServiceBaseURL before any
 * query. Every query goes through GetXML, which reads retry settings and calls TryGetXML in a
 * loop. The public methods then use the parsed IWebXMLdata, and each one swallows or surfaces
 * failures in its own way.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Diagnostics;
using System.Threading;

using IWebClient.IWebSqlServiceSecure;
using IWebClient.IWebSqlServiceForApps;


namespace IWebClient
{
	/// <summary>
	/// Utility class to query a web service for data
	/// </summary>
	internal class SQLQueryCore
	{
		// is this a secure service or not
		bool isSecure = false;

		// Use this web service to query the database for the secure webservice (eAuth)
		private string serviceName;
		private string serviceBaseURL;
		private WebServiceWrapperIWebSqlServiceSecure wsSecure = null;
		private IWebClient.IWebSqlServiceSecure.QryIn wsinputSecure;
		private string username;
		private string token;


		// Use this web service to query the database for the non-secure webservice (non-eAuth)
		private WebServiceWrapperIWebSqlServiceForApps wsApp = null;
		private IWebClient.IWebSqlServiceForApps.QryIn wsinputApp;
		private string appid;

		/// <summary>
		/// Use the eAuthLogin to call a secure web service protected with eAuth
		/// </summary>
		/// <param name="eAuth">successfully instantiated eAuthLogin</param>
		internal SQLQueryCore(EAuthLogin eAuth)
		{
			if (!eAuth.Authenticated)
			{
				throw new Exception("The user is not authenticated.  Call one of the EAuthenticate methods of EAuthLogin before instantiating this class.");
			}

			isSecure = true;
			username = eAuth.UserName;
			token = eAuth.UMAToken;
			wsSecure = new WebServiceWrapperIWebSqlServiceSecure();
			// Goes through the ServiceURL setter, which also splits the address into
			// serviceBaseURL and serviceName; in this mode serviceName gets its value only there.
			this.ServiceURL = eAuth._sqlservice;
		}

		/// <summary>
		/// Use this if you are calling public web services (not eAuth protected)
		/// </summary>
		/// <param name="AppID"></param>
		internal SQLQueryCore(string AppID)
		{
			isSecure = false;
			appid = AppID;
			wsApp = new WebServiceWrapperIWebSqlServiceForApps();
			// Only the service name is known here, so callers must assign ServiceBaseURL next; its
			// setter appends this name to form the client Url.
			serviceName = IWebClient.Properties.Settings.Default.SQLService_Name;
		}

		internal string ServiceBaseURL
		{
			get { return serviceBaseURL; }
			set
			{
				// note this value was taken from the servers.xml, so it should hold the base URL
				serviceBaseURL = value;
				if (wsSecure != null) wsSecure.Url = serviceBaseURL + serviceName;
				else if (wsApp != null) wsApp.Url = serviceBaseURL + serviceName;
			}
		}

		internal string ServiceURL
		{
			get
			{
				return (isSecure) ? wsSecure.Url : wsApp.Url;
			}
			set
			{
				if (wsSecure != null) wsSecure.Url = value;
				else if (wsApp != null) wsApp.Url = value;

				// set the service URL and name separately also
				serviceBaseURL = value.Substring(0, value.LastIndexOf("/"));
				serviceName = value.Replace(serviceBaseURL, "");
			}
		}

		#region query methods
		internal string GetStringValue(string sql)
		{
			string stringValue = null;
			try
			{
				IWebXMLdata rs = this.GetXML(sql);
				stringValue = rs.FirstValue;
			}
			catch (Exception ex)
			{
				// Only messages that start with Error propagate, and GetXML wraps every final
				// failure that way, so those are rethrown. When GetXML returns null, as for a
				// no-data warning, the NullReferenceException raised here is swallowed and null is
				// returned.
				if (ex.Message.StartsWith("Error")) throw ex;
			}
			return stringValue;
		}

		private IWebXMLdata  GetXML(string sql)
		{
			IWebXMLdata xmlData = null;
			Debugger.Log(0, "GetXML", "GetXML(" + sql + ")");
			// defaults, may be overridden by the settings in servers.xml
			int retryAttempts = 3;
			int retryWaitMilliseconds = 2000;

			int currentAttempt = 0;
			bool attemptRetrieval = true;

			#region get settings from user config

			try
			{
				XmlLib xml = new XmlLib();

				// Convert.ToInt16 throws for non-numeric text or values above 32767; the catch
				// then keeps whatever has already been assigned.
				string setting = xml.GetSetting("RetryAttempts");
				if (setting != null)
				{
					retryAttempts = Convert.ToInt16(setting);
				}

				setting = xml.GetSetting("RetryWaitMilliseconds");
				if (setting != null)
				{
					retryWaitMilliseconds = Convert.ToInt16(setting);
				}
			}
			catch
			{
				// just use defaults
			}
			#endregion

			while (attemptRetrieval)
			{
				currentAttempt++;
				// Worked out before the call, so the last permitted attempt throws instead of
				// sleeping. With 3, tries 1 and 2 sleep after failing and try 3 throws. A setting
				// of 0 or below still gives exactly one try.
				attemptRetrieval = (currentAttempt < retryAttempts);

				try
				{
					xmlData = this.TryGetXML(sql);
					attemptRetrieval = false;	// success
				}
				catch (Exception ex)
				{
					// do not retry for too-specific TryGetXML errors:
					//		ORA- Oracle errors
					//		"Not a valid Application ID"
					//		"Error parsing XML"
					Debugger.Log(1, "GetXML", "GetXML ERROR: " + ex.Message);
					// These failures would repeat on every retry, so the loop stops at once and
					// the wrapped exception is thrown.
					if (ex.Message.Contains("Not a valid Application ID") ||
						ex.Message.Contains("ORA-") ||
						ex.Message.Contains("Error parsing XML") ||
						ex.Message.Contains("Query returned no data"))
					{
						attemptRetrieval = false;
					}

					if (attemptRetrieval)
					{
						// if we are waiting to retry, just keep the failure
						// silent and wait to try again;
						// also conditionally sleep if the error is not one we 
						// want to immediately exit on
						System.Threading.Thread.Sleep(retryWaitMilliseconds);
					}
					else
					{
						// else we are ending the attempts, so throw an exception
						// from here that includes the innerexception object
						throw new Exception("Error from web service: " + ex.Message, ex);
					}
				}
			}
			return xmlData;
		}

		private IWebXMLdata TryGetXML(string sql)
		{
			IWebXMLdata xmlData = null;
			try
			{
				if (isSecure == true)
				{
					wsinputSecure = new  IWebClient.IWebSqlServiceSecure.QryIn();
					wsinputSecure.Token = token;
					wsinputSecure.UserId = username;
					wsinputSecure.StrQuery = sql;

					IWebClient.IWebSqlServiceSecure.QryResult queryResult  = wsSecure.fsPublic_SQLUMA(wsinputSecure);  // Web Service query
					xmlData = new IWebXMLdata(queryResult.StrXML);
				}
				else
				{
					wsinputApp = new IWebClient.IWebSqlServiceForApps.QryIn();
					wsinputApp.AppID = appid;
					wsinputApp.StrQuery = sql;

					Debugger.Log(1, "iwebclient", "\nService URL: " + wsApp.Url);
					Debugger.Log(1, "iwebclient", "\nStrQuery = " + sql);
					IWebClient.IWebSqlServiceForApps.QryResult queryResult = wsApp.DataAccessByAppID(wsinputApp);
					xmlData = new IWebXMLdata(queryResult.StrXML);
				}
			}
			catch (Exception ex)
			{
				// A reply that IWebXMLdata reports as a Warning, such as no data, is swallowed and
				// null is returned. Everything else propagates to GetXML's retry loop.
				if (!ex.Message.StartsWith("Warning")) throw ex;
			}
			return xmlData;
		}

		internal ArrayList GetStringValues(string sql)
		{
			ArrayList columnData = new ArrayList();
			try
			{
				IWebXMLdata rs = this.GetXML(sql);
				columnData = rs.ColumnValues(0);
			}
			catch (Exception ex)
			{
				// Final failures are shown to the user instead of thrown. On any failure,
				// including a null result, the empty list created above is returned.
				if (ex.Message.StartsWith("Error")) MessageBox.Show("Error: " + ex.Message);
			}

			return columnData;
		}

		internal DataTable GetDataTable(string sql)
		{
			// create a new datatable based upon the values retrieved from the sql query
			IWebXMLdata rs = this.GetXML(sql);
			DataTable dt = new DataTable();

			// Null means the query returned no data, and the caller gets an empty table with no
			// columns.
			if (rs != null)
			{
				ArrayList colNames = rs.ColumnNames();
				ArrayList columnCache = new ArrayList(colNames.Count);
				foreach (string col in colNames)
				{
					int i = colNames.IndexOf(col);
					ArrayList colData = rs.ColumnValues(i);
					// Each column is read once and cached, so the row loop can index it by row
					// number. Every cached list has one entry per row, matching rs.Count.
					columnCache.Add(colData);
					dt.Columns.Add(col, Type.GetType("System.String"));
				}

				for (int row = 0; row < rs.Count; row++)
				{
					DataRow newRow = dt.NewRow();
					for (int i = 0; i < colNames.Count; i++)
					{
						newRow[i] = ((ArrayList)columnCache[i])[row];
					}
					dt.Rows.Add(newRow);
				}
			}
			return dt;
		}
		#endregion
	}
}
