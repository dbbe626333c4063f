/*
 * Serves as the root XML document for sign-in state, grouping the sign-in settings, the user's
 * credentials and a list of company entries, which XmlSerializer writes as child elements of a
 * SigninInfo root.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelneZa.Models
{
    [XmlRoot("SigninInfo")]
    public class SigninInfo
    {
        private SigninSetting _signinSetting;
        private PersonalXml _userInfoPersonal;
        private List<EnterpriseXml> _companyInfos;

        public SigninInfo()
        {

        }

        [XmlElement]
        public SigninSetting SigninSetting
        {
            get { return this._signinSetting; }
            set { this._signinSetting = value; }
        }


        public PersonalXml UserInfo
        {
            get { return this._userInfoPersonal; }
            set { this._userInfoPersonal = value; }
        }

        public List<EnterpriseXml> CompanyInfos
        {
            get { return this._companyInfos; }
            set { this._companyInfos = value; }
        }



        /// <summary>
        /// Always reads true and ignores writes, so saved files record true and any loaded value is
        /// discarded.
        /// </summary>
        public bool EnterpriseModeSignin
        {
            get
            {
                return true;
            }
            set { }
        }
    }
}
