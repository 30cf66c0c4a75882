/*
 * Makes each request from the application-ID SOAP client close its connection after use and skip
 * the 100-continue handshake, as its secure twin does.
 */
using System;
using System.Net;

namespace IWebClient
{
	internal class WebServiceWrapperIWebSqlServiceForApps: IWebClient.IWebSqlServiceForApps.WSDataAccessByAppID
	{
		protected override System.Net.WebRequest GetWebRequest (Uri uri) 
		{
			HttpWebRequest HttpWRequest = (HttpWebRequest) base.GetWebRequest (uri); 

			// disables persistent connections 
			System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
			HttpWRequest.KeepAlive = false; 
			HttpWRequest.ServicePoint.Expect100Continue = false; 

			return HttpWRequest; 
		}
	}
}
