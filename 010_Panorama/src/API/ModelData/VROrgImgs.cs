using System.Net.Http;
using System.Net.Http.Headers;

namespace Panorama.API.ModelData
{
    /// <summary>
    /// Plain mutable data holder pairing an integer Id with an Img string.
    /// </summary>
    public class VROrgImgs
    {
        public int Id { get; set; }

        public string Img { get; set; }
    }
}
