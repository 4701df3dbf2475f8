/*
 * Reads one HTTP request from a network stream and splits it into request line, headers, query
 * parameters, cookies and form fields. The constructor does all the work: it reads up to the blank
 * line ending the headers, has parserequest split the request line and headers, reads a body only
 * when Content-Length is present, and then runs the cookie and form parsers only when their
 * headers are present. Results stay in public fields for the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Web;

namespace WebServer
{
  public class HttpParser
  {
    public NetworkStream ns;
    public byte[] Content;

    public string FullRequest = "";
    /// <summary>
    /// Header names match regardless of case, so the Content-Length, Cookie and Content-Type
    /// lookups find any spelling; the other dictionaries compare keys exactly.
    /// </summary>
    public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    public string Request = "";
    public string Operation = "";
    public string Query = "";
    public string QueryCommand = "";
    public string QueryParameters = "";
    public Dictionary<string, string> Parameters = new Dictionary<string, string>();
    public Dictionary<string, string> Cookies = new Dictionary<string, string>();
    public Dictionary<string, string> FormParameters = new Dictionary<string, string>();
    public string HttpVersion = "HTTP/1.1";
    public string ContentText = "";

    public HttpParser(NetworkStream ns)
    {
      this.ns = ns;
      MemoryStream ms = new MemoryStream();
      // Holds the last four bytes written, reread after each byte; the loop ends when they are CR
      // LF CR LF, so nothing past the blank line is taken from the stream.
      byte[] bytes = new byte[4];
      do
      {
        int i = ns.ReadByte();
        if (i == -1)
        {
          throw new Exception("Bad HTTP request!");
        }
        ms.WriteByte((byte)i);
        if (ms.Length >= 4)
        {
          ms.Position = ms.Position - 4;
          ms.Read(bytes, 0, 4);
        }
      } while (ms.Length < 4 || bytes[0] != 0x0d || 
        bytes[1] != 0x0a || bytes[2] != 0x0d || bytes[3] != 0x0a);

      FullRequest = Encoding.ASCII.GetString(ms.ToArray());
      parserequest();

      if (Headers.ContainsKey("Content-Length"))
      {
        // The body is read in chunks of up to 1000 bytes until the buffered count reaches
        // Content-Length or the stream reports no more data, so Content can be shorter than
        // announced.
        long length = long.Parse(Headers["Content-Length"]);
        ms = new MemoryStream();
        bytes = new byte[1000];
        while (ms.Length < length)
        {
          int i = ns.Read(bytes, 0, bytes.Length);
          if (i <= 0)
          {
            break;
          }
          ms.Write(bytes, 0, i);
        }
        Content = ms.ToArray();
        ContentText = Encoding.ASCII.GetString(Content);
      }

      if (Headers.ContainsKey("Cookie"))
      {
        parsecookies();
      }

      if (Headers.ContainsKey("Content-Type") && Headers["Content-Type"]?.Split(';')[0].Trim() == "application/x-www-form-urlencoded")
      {
        parseformparameters();
      }
    }

    private void parserequest()
    {
      // Dropping empty entries also removes the blank line ending the headers; lines[0] is the
      // request line and the rest are header lines.
      string[] lines = FullRequest.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
      Request = lines[0];

      // For example GET /find?q=a%20b&q=c HTTP/1.1 gives Operation GET, QueryCommand find and
      // Parameters q = "a b,c".
      string[] parts = Request.Split(' ');
      if (parts.Length < 3)
      {
        throw new Exception("HTTP request \"" + lines[0] + "\" is invalid!");
      }

      Operation = parts[0];
      Query = parts[1];
      HttpVersion = parts[2];

      if (Query.StartsWith("/"))
      {
        Query = Query.Remove(0, 1);
      }

      parts = Query.Split('?');
      QueryCommand = parts[0];

      if (parts.Length > 1)
      {
        QueryParameters = parts[1];

        parts = QueryParameters.Split('&');
        for (int i = 0; i < parts.Length; i++)
        {
          // A limit of two keeps further = signs inside the value; a name with no = is rejected.
          string[] param = parts[i].Split(new char[] { '=' }, 2);
          if (param.Length == 1)
          {
            throw new Exception("Parameter \"" + param[0] + "\" has no value!");
          }

          // a repeated name keeps all its values, comma-separated
          string value = HttpUtility.UrlDecode(param[1]);
          Parameters[param[0]] = Parameters.ContainsKey(param[0]) ? Parameters[param[0]] + "," + value : value;
        }
      }

      if (lines.Length > 0)
      {
        for (int i = 1; i < lines.Length; i++)
        {
          // Name and value must be separated by a colon and one space; a line without that
          // separator gets a null value.
          string[] pkeyval = lines[i].Split(new string[] { ": " }, StringSplitOptions.None);
          if (pkeyval.Length == 1)
          {
            Headers.Add(pkeyval[0], null);
          }
          else if (!Headers.ContainsKey(pkeyval[0]))
          {
            Headers.Add(pkeyval[0], pkeyval[1]);
          }
          else
          {
            string st = Headers[pkeyval[0]];
            // A repeated header keeps every value, joined by CR LF in arrival order.
            Headers[pkeyval[0]] = st + "\r\n" + pkeyval[1];
          }
        }
      }
    }

    private void parsecookies()
    {
      // Pairs are split on a semicolon plus space and URL-decoded; a pair without = keeps its raw
      // name with a null value.
      string[] pairs = Headers["Cookie"].Split(new string[] { "; " }, StringSplitOptions.RemoveEmptyEntries);
      foreach (string p in pairs)
      {
        string[] ikvp = p.Split(new char[] { '=' }, 2);
        if (ikvp.Length == 1)
        {
          Cookies.Add(ikvp[0], null);
        }
        else
        {
          Cookies.Add(HttpUtility.UrlDecode(ikvp[0]), HttpUtility.UrlDecode(ikvp[1]));
        }
      }
    }

    private void parseformparameters()
    {
      // No body, or a Content-Length of zero, leaves FormParameters empty.
      if (ContentText == "")
      {
        return;
      }

      string[] pairs = ContentText.Split('&');
      foreach (string p in pairs)
      {
        string[] ikvp = p.Split(new char[] { '=' }, 2);
        if (ikvp.Length == 1)
        {
          FormParameters.Add(ikvp[0], null);
        }
        else
        {
          // a field posted more than once (a checkbox list) keeps all its values, comma-separated
          string key = HttpUtility.UrlDecode(ikvp[0]), value = HttpUtility.UrlDecode(ikvp[1]);
          FormParameters[key] = FormParameters.ContainsKey(key) ? FormParameters[key] + "," + value : value;
        }
      }
    }
  }
}
