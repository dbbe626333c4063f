/*
 * Setting contract: ReadInfo takes an XElement root; SaveInfo takes nothing.
 */
using System.Xml.Linq;

namespace PelneZa
{
    public interface ISetting
    {
        void ReadInfo(XElement rootElement);

        void SaveInfo();
    }
}
