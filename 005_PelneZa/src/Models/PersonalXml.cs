/*
 * Carries the user's ID, account, password and token as XML attributes; SigninInfo.UserInfo holds
 * one instance of it.
 */
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class PersonalXml
    {
        public PersonalXml()
        {

        }

        [XmlAttribute]
        public string UserId { get; set; }

        [XmlAttribute]
        public string Account { get; set; }

        [XmlAttribute]
        public string Password { get; set; }

        [XmlAttribute]
        public string Token { get; set; }
    }
}
