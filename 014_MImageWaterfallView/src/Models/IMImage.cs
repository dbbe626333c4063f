/*
 * Contract for one image entry: its address plus its pixel width and height.
 */
namespace MImageWaterfallView.Models
{
    public interface IMImage
    {
        //图像地址
        string ImgUrl { get; set; }

        //图像宽度
        int ImgWidth { get; set; }

        //图像高度
        int ImgHeight { get; set; }
    }
}
