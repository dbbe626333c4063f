/*
 * Keeps sign-in preferences (last sign-in type, remember-account and auto-sign-in flags) as
 * attributes of SigninInfo's SigninSetting element.
 */
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class SigninSetting
    {
        public SigninSetting()
        {

        }

        [XmlAttribute]
        public int LastSigninType { get; set; }

        [XmlAttribute]
        public bool RememberAccount { get; set; }

        [XmlAttribute]
        public bool AutomaticallySignin { get; set; }
    }
}
