using System;
using System.IO;
using System.Xml.Linq;
using PelneZa;
using Xunit;

namespace PelneZa.Tests
{
    public class XmlConfigUtilTests
    {
        [Fact]
        public void ElementIsSavedReplacedAndRemovedInTheFile()
        {
            var file = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N"), "LocalPlugin.xml");
            var config = new XmlConfigUtil(file, "LocalPlugin");
            Assert.Null(config.GetElement("Zoom"));

            config.SetElement(new XElement("Zoom", "1"));
            Assert.True(config.SaveInfoToConfig(new XElement("Zoom", "2")));

            Assert.Equal("LocalPlugin", XElement.Load(file).Name.LocalName);
            Assert.Equal("2", new XmlConfigUtil(file, "LocalPlugin").GetElement("Zoom").Value);
            config.RemoveElement("Zoom");
            Assert.Null(config.GetElement("Zoom"));
        }

        [Fact]
        public void SetValueIsSavedInTheFile()
        {
            var file = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Settings><Zoom>1</Zoom></Settings>");

            Assert.True(new XmlConfigUtil(file, "Settings").SetValue("Zoom", 2));

            Assert.Equal("2", XElement.Load(file).Element("Zoom").Value);
        }
    }
}
