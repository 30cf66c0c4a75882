/*
 * SQLQuerySecure adds no members of its own; it only forwards the EAuthLogin to the SQLQueryCore
 * constructor, so all of its query behaviour comes from that base class.
 */
using IWebClient.IWebSqlServiceSecure;

namespace IWebClient
{
    //-- This is a class used for making Secure data service calls to the Iweb Web Service 
    //-- for SQL returns.
    //-- Not only does this class need an initial username/password but also wants the token that eAuth
    //-- produces based on that.
    //-- As of now caller must pass in the secure token instead of leveraging it out of the static session.

    internal class SQLQuerySecure: SQLQueryCore
    {
        internal SQLQuerySecure(EAuthLogin eAuth)
            : base(eAuth)
        { }
    }
}
