using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Tests
{
    // Answers with what it parsed; "go" redirects with a cookie.
    class WebOperationEcho : WebServer.WebOperation
    {
        public static WebServer.HttpParser lasthp;

        public WebOperationEcho(TcpClient tc) : base(tc) { }

        public override void MakeResponse()
        {
            lasthp = hp;
            if (hp.QueryCommand == "go")
                SendResponse(AddCookie(MakeResponseRedirect("/there"), "a=b", new DateTime(2030, 1, 2, 3, 4, 5)));
            else if (hp.QueryCommand != "echo")
                SendResponse(MakeResponseBadRequest());
            else
            {
                SendResponse(AddCookie(MakeResponseOK("text/plain"), "seen=1"));
                SendResponse(hp.Parameters["name"] + "|" + hp.Cookies["session"] + "|" + hp.FormParameters["text"]);
            }
            tc.Close();
        }
    }

    public class WebServerTests
    {
        static string request(int port, string text)
        {
            using (TcpClient tc = new TcpClient("127.0.0.1", port))
            {
                tc.ReceiveTimeout = 10000;
                NetworkStream ns = tc.GetStream();
                byte[] buf = Encoding.ASCII.GetBytes(text);
                ns.Write(buf, 0, buf.Length);
                return new StreamReader(ns).ReadToEnd();
            }
        }

        static void send(int port, string text, Func<bool> condition)
        {
            using (TcpClient tc = new TcpClient("127.0.0.1", port))
            {
                byte[] buf = Encoding.ASCII.GetBytes(text);
                tc.GetStream().Write(buf, 0, buf.Length);
                Assert.True(Wait.Until(condition));
            }
        }

        static int freeport()
        {
            TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
            tl.Start();
            int port = ((IPEndPoint)tl.LocalEndpoint).Port;
            tl.Stop();
            return port;
        }

        [Fact]
        public void RequestIsParsedAndAnsweredThroughAWebOperation()
        {
            WebServer.WebServer ws = new WebServer.WebServer();
            string error = null;
            ws.Error += st => error = st;
            ws.CreateWebOperation += tc => new WebOperationEcho(tc);
            int port = freeport();
            ws.StartListening(port);
            try
            {
                string body = "text=hello+world&flag";
                string response = request(port, "POST /echo?name=J%C3%BCrgen&x=1 HTTP/1.0\r\nHost: here\r\nCookie: session=s%201; other\r\n" +
                    "Content-Type: application/x-www-form-urlencoded\r\nContent-Length: " + body.Length + "\r\n\r\n" + body);
                Assert.StartsWith("HTTP/1.0 200 OK\r\nContent-Type: text/plain\r\nSet-Cookie: seen=1; expires=Fri, 01 Jan 2100 00:00:00 GMT\r\n\r\n", response);
                Assert.Contains("Jürgen|s 1|hello world", response);
                WebServer.HttpParser hp = WebOperationEcho.lasthp;
                Assert.Equal("POST", hp.Operation);
                Assert.Equal("echo?name=J%C3%BCrgen&x=1", hp.Query);
                Assert.Equal("1", hp.Parameters["x"]);
                Assert.Equal("here", hp.Headers["Host"]);
                Assert.Null(hp.Cookies["other"]);
                Assert.Null(hp.FormParameters["flag"]);

                response = request(port, "GET /go HTTP/1.1\r\n\r\n");
                Assert.Equal("HTTP/1.1 302 Found\r\nLocation: /there\r\nSet-Cookie: a=b; expires=Wed, 02 Jan 2030 03:04:05 GMT\r\n\r\n", response);
                Assert.Empty(WebOperationEcho.lasthp.Parameters);

                // a form whose content type names its charset, with a field posted twice
                body = "text=a&text=b";
                response = request(port, "POST /echo?name=n HTTP/1.1\r\nCookie: session=s\r\nContent-Type: application/x-www-form-urlencoded; charset=UTF-8\r\n" +
                    "Content-Length: " + body.Length + "\r\n\r\n" + body);
                Assert.Contains("n|s|a,b", response);

                Assert.Equal("HTTP/1.1 400 Bad Request\r\n", request(port, "GET /other HTTP/1.1\r\n\r\n"));
                Assert.Null(error);

                // a parameter without a value, and a request line without a version, are refused
                send(port, "GET /echo?name HTTP/1.1\r\n\r\n", () => error != null && error.Contains("has no value"));
                send(port, "GET /echo\r\n\r\n", () => error.Contains("is invalid"));
            }
            finally
            {
                ws.StopListening();
            }
        }
    }
}
