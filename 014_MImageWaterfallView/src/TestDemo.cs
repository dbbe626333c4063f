using System.Collections.Generic;
using MImageWaterfallView.Models;

namespace MImageWaterfallView
{
    /// <summary>
    /// One page of the demo feed in Data/N.json: data.list holds the images.
    /// </summary>
    public class TestDemo
    {
        public TestDemoData Data { get; set; }
    }

    public class TestDemoData
    {
        public List<MImageModel> List { get; set; }
    }
}
