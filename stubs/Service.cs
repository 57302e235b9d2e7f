// A stand-in for the back-end SOAP 1.1 web service: it answers each operation with an empty
// <NameResponse> and checks no credentials.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs
{
    public class Service
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";

        static void Main()
        {
            Start("http://127.0.0.1:8080/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Serve(listener);
            return listener;
        }

        static async void Serve(HttpListener listener)
        {
            try
            {
                while (true)
                {
                    Answer(await listener.GetContextAsync());
                }
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static void Answer(HttpListenerContext context)
        {
            XElement content;
            try
            {
                XElement root = XDocument.Load(context.Request.InputStream).Root;
                XElement op = root.Name == soap + "Envelope" ? root.Element(soap + "Body")?.Elements().FirstOrDefault() : null;
                if (op == null)
                {
                    throw new Exception("The body is no SOAP envelope.");
                }
                string action = "\"" + op.Name.NamespaceName + op.Name.LocalName + "\"";
                if (context.Request.Headers["SOAPAction"] != action)
                {
                    throw new Exception("SOAPAction must be " + action + ".");
                }
                content = new XElement(op.Name.Namespace + (op.Name.LocalName + "Response"));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                content = new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", e.Message));
            }
            XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", content));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.Close(Encoding.UTF8.GetBytes(envelope.ToString()), false);
        }
    }
}
