/*
 * Reads metadata from 3ds Max scene files through MaxFileReader: the embedded thumbnail image, and
 * the assigned renderer together with the file version. Both methods catch every exception. The
 * thumbnail reader turns a failure into null, while the info reader returns the exception text in
 * place of its normal result.
 */
using Designconnected.FileFormats.Max;
using System;

namespace DependNetLib
{
    public class MaxAnalyze
    {
        /// <summary>
        /// 返回缩略图object
        /// </summary>
        /// <param name="maxFile"></param>
        /// <param name="thumbnailPath"></param>
        /// <returns></returns>
        public static object GetMaxFileThumbnail(string maxFile, string thumbnailPath)
        {
            try
            {
                MaxFileReader mfr = new MaxFileReader();
                System.Windows.Media.Imaging.BitmapSource jpg;
                // The reader reports success through its bool return. The image comes back typed
                // as object, so callers must cast it to BitmapSource.
                if (!mfr.ReadThumbnail(maxFile, out jpg))
                    return null;

                return jpg;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取max文件使用的版本和渲染器信息
        /// </summary>
        /// <param name="maxFile"></param>
        /// <returns></returns>
        public string GetMaxFileInfo(string maxFile)
        {
            // These defaults stay in place when nothing can be read, giving "2010@VRay-0.0.0".
            string textModeType = "VRay-0.0.0";
            string textModePluginVersion = "2010";

            try
            {
                MaxFileReader mfr = new MaxFileReader();

                ReadRendererResult r = mfr.ReadAssignedRenderer(maxFile);
                if (r != null)
                {
                    textModeType = string.Format("{0}-{1}", r.Renderer, r.Version);
                }

                MaxFileVersion version;
                if (mfr.ReadFileVersion(maxFile, out version))
                {
                    textModePluginVersion = version.Name;
                }
            }
            catch (Exception ex)
            {
                // Callers get the exception text with no marker, so they cannot rely on the result
                // always having the version@renderer shape.
                return ex.ToString();
            }

            // The file version comes first, then "renderer-version", joined by '@'.
            return textModePluginVersion + "@" + textModeType;
        }

    }
}
