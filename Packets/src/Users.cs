/*
 * Stores a list of user name and password pairs in XML, one User element per entry, each holding a
 * Credentials element whose text is the pair encoded by CredentialEncoding under a fixed key
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Packets
{
    public class Users : List<User>
    {
        public void load(XmlElement xe)
        {
            Clear();

            // The relative path selects only direct User children, and load replaces any previous
            // entries.
            XmlNodeList xnl = xe.SelectNodes("User");
            for (int i = 0; i < xnl.Count; i++)
            {
                Add(new User((XmlElement)xnl[i]));
            }
        }
        public XmlElement save(XmlDocument xd)
        {
            XmlElement xe = xd.CreateElement("Users");
            for (int i = 0; i < Count; i++)
            {
                xe.AppendChild(this[i].save(xd));
            }
            return xe;
        }
        public User finduser(string name, string password)
        {
            // Returns the first entry matching both strings exactly, or null when none does.
            return this.FirstOrDefault(u => u.name == name && u.password == password);
        }
    }

    public class User
    {
        public string name = "";
        public string password = "";

        public User(string name, string password)
        {
            this.name = name;
            this.password = password;
        }
        public User(XmlElement xe)
        {
            load(xe);
        }

        public void load(XmlElement xe)
        {
            XmlElement xeCredentials = xe["Credentials"];
            // A missing Credentials element leaves both fields empty; text that fails to decode
            // also empties both, since decode clears its outputs first.
            if (xeCredentials != null)
                CredentialEncoding.decode(xeCredentials.InnerText, "UserCredentials", out name, out password);
        }
        public XmlElement save(XmlDocument xd)
        {
            XmlElement xe = xd.CreateElement("User");

            XmlElement xeCredentials = xd.CreateElement("Credentials");
            xeCredentials.InnerText = CredentialEncoding.encode(name, password, "UserCredentials");
            xe.AppendChild(xeCredentials);

            return xe;
        }
    }
}
