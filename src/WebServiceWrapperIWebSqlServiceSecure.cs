/*
 * Makes each request from the secure SOAP client close its connection after use and skip the
 * 100-continue handshake.
 */
using System;
using System.Net;

namespace IWebClient
{
	internal class WebServiceWrapperIWebSqlServiceSecure: IWebClient.IWebSqlServiceSecure.WSFSPublicQueryUMA
	{
		protected override System.Net.WebRequest GetWebRequest (Uri uri) 
		{
			HttpWebRequest HttpWRequest = (HttpWebRequest) base.GetWebRequest (uri); 

			// disables persistent connections 
			System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
			HttpWRequest.KeepAlive = false; 
			// The SecurityProtocol assignment above sets TLS 1.0 to 1.2 for the whole process, not
			// just this request.
			HttpWRequest.ServicePoint.Expect100Continue = false; 

			return HttpWRequest; 
		}
	}
}
