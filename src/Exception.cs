/*
 * Defines two error carriers: LoginErrorEventArgs pairs a message with a source string, and
 * eAuthException adds no state beyond the message it hands to Exception.
 */
using System;

namespace IWebClient
{
    /// <summary>
    /// Does not derive from EventArgs, and its setters let either value change after construction.
    /// </summary>
    internal class LoginErrorEventArgs
    {
        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        private string _source;

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public LoginErrorEventArgs(string message, string source)
        {
            _message = message;
            _source = source;
        }
    }

    public class eAuthException : Exception
    {
        public eAuthException(string message)
            : base(message)
        { }
    }
}
