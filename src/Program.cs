/*
 * Posts a fixed, parameterless SOAP 1.1 ProcessAll request to the URL given on the command line,
 * using the current user's credentials, and prints the reply body or the error message.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace CallWebService
{
    class Program
    {
        public static string CallIt(string sUrl)
        {

            string rpt = "";

            string request = @"<?xml version=""1.0"" encoding=""utf-8""?>
<soap:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" 
   xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" 
   xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">
<soap:Body>
    <ProcessAll xmlns=""http://tempuri.org/"" />
</soap:Body>
</soap:Envelope>";

            try
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(sUrl);
                // SOAP 1.1 sends the action URI inside quotes, hence the doubled quotes in the
                // verbatim string.
                httpRequest.Headers.Add("SOAPAction", @"""http://tempuri.org/ProcessAll""");
                httpRequest.ContentType = @"text/xml;charset=""utf-8""";
                httpRequest.Accept = "text/xml";
                httpRequest.Method = "POST";
                httpRequest.Credentials = CredentialCache.DefaultCredentials;

                using (Stream stm = httpRequest.GetRequestStream())
                {
                    // Disposing the writer flushes the envelope and closes the request stream,
                    // which has to happen before GetResponse.
                    using (StreamWriter stmw = new StreamWriter(stm))
                    {
                        stmw.Write(request);
                    }
                }

                using (WebResponse response = httpRequest.GetResponse())
                {
                    Stream ss = response.GetResponseStream();

                    StreamReader stmr = new StreamReader(ss, System.Text.Encoding.UTF8);
                    rpt = stmr.ReadToEnd();
                    ss.Close();
                    stmr.Close();
                }
            }
            catch (Exception xe)
            {
                // HTTP error statuses surface as WebException, so the caller gets a message string
                // in place of a body; the error response is disposed to release its connection.
                rpt = xe.Message;
                (xe as WebException)?.Response?.Dispose();
            }

            return rpt;

        }

        static void Main(string[] args)
        {
            // With no arguments, args[0] throws before any request is made.
            Console.WriteLine(CallIt(args[0]));
        }
    }
}
