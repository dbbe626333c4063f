namespace MImageWaterfallView.Models
{
    /// <summary>
    /// Interface of Image
    /// </summary>
    public interface IMImage
    {
        /// <summary>
        /// Gets or sets the image aspect ratio.
        /// </summary>
        /// <value>
        /// The image aspect ratio.
        /// </value>
        double AspectRatio { get; set; }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        /// <value>
        /// The width of the image.
        /// </value>
        int ImageWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        /// <value>
        /// The height of the image.
        /// </value>
        int ImageHeight { get; set; }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>
        /// The image URL.
        /// </value>
        string ImageUrl { get; set; }
    }
}
