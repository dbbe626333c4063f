/*
 * Stores one company ID and its SelectedNasId as XML attributes, one entry per item in
 * SigninInfo.CompanyInfos.
 */
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class EnterpriseXml
    {
        public EnterpriseXml()
        {

        }


        [XmlAttribute]
        public int CompanyId { get; set; }

        [XmlAttribute]
        public int SelectedNasId { get; set; }
    }
}
