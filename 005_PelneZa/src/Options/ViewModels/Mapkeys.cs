/*
 * Holds one shortcut as a name plus one int with modifier flags in the high 16 bits and the key in
 * the low bits; ModifierKeys reads the high part back, so 0x20046 gives Control.
 */
using Caliburn.Micro;
using Newtonsoft.Json;
using System.Windows.Input;
using System.Xml.Serialization;

namespace PelneZa.Options.ViewModels;

[JsonObject(MemberSerialization.OptOut)]
public class Mapkeys : PropertyChangedBase
{
    [XmlAttribute]
    public string Key { get; set; }

    [XmlAttribute]
    public int VirtualKey { get; set; }

    [XmlIgnore]
    public ModifierKeys ModifierKeys => (ModifierKeys)(VirtualKey >> 16);

    public Mapkeys()
    {
    }

    public Mapkeys(string key, int virtualkey)
    {
        Key = key;
        VirtualKey = virtualkey;
    }
}
