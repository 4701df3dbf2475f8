/*
 * Base for request handlers: the constructor takes a connected client, gets its stream and parses
 * the request with HttpParser, and a subclass's MakeResponse builds status lines and headers with
 * the helpers here and writes them with SendResponse.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace WebServer
{
	public abstract class WebOperation
	{
		protected TcpClient tc;
		protected NetworkStream ns;
		protected HttpParser hp;

		// override it
		public abstract void MakeResponse();

		public WebOperation(TcpClient tc)
		{
			this.tc = tc;
			this.ns = tc.GetStream();
			this.hp = new HttpParser(ns);
		}

		protected void SendResponse(string st)
		{
			// Text goes out as UTF-8 with CR LF appended; write failures are ignored.
			byte[] sendbytes = Encoding.UTF8.GetBytes(st+"\r\n");
			try
			{
				ns.Write(sendbytes, 0, sendbytes.Length);
			}
			catch
			{
			}
		}//SendResponse

		protected string MakeResponseBadRequest()
		{
			return hp.HttpVersion + " 400 Bad Request";
		}//MakeResponseBadRequest

		protected string MakeResponseOK(string contenttype)
		{
			return string.Format("{0} 200 OK\r\nContent-Type: {1}\r\n", hp.HttpVersion, contenttype);
		}//MakeResponseOK

		protected string MakeResponseRedirect(string url)
		{
			return string.Format("{0} 302 Found\r\nLocation: {1}\r\n", hp.HttpVersion, url);
		}//MakeResponseRedirect

		protected string AddCookie(string response, string cookie, DateTime dt)
		{
			// Appends a Set-Cookie line to an existing response; the R format writes the expiry as
			// an RFC 1123 date.
			return string.Format("{0}Set-Cookie: {1}; expires={2:R}\r\n", response, cookie, dt);
		}//AddCookie

		protected string AddCookie(string response, string cookie)
		{
			return AddCookie(response, cookie, new DateTime(2100, 1, 1));
		}//AddCookie
	}//WebOperation
}
