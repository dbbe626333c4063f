/*
 * Builds a filter tag for the image panel from a semicolon-separated set of render options,
 * choosing which options count by the current dataTypeTag. ApplyRenderInfo takes the live
 * StrRenderInfo selection, saves the raw selection into the video, book or material slot of the
 * online-resource settings, and sets the built tag on ImagePanelVm.Filter.RenderTag.
 * ParseRenderTag rebuilds the same kind of tag from those saved settings. Both methods map each
 * option string to the same number, so a change to one mapping must be made in the other as well.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.ViewModels;
using Microsoft.Win32;
using WpfAnimatedGif;

namespace OnlineManagement
{
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        /// <summary>
        /// Each matched option appends format string 778 filled with that option's number. For
        /// video, a selection holding both the 770 and 790 entries yields format(778,1) followed by
        /// format(778,2).
        /// </summary>
        private void ApplyRenderInfo()
        {
            string str = "";
            // Contains compares whole entries after the split, so an option matches only when it
            // appears exactly as one semicolon-separated item.
            var strArray = StrRenderInfo.Split(';', StringSplitOptions.None);
            if (dataTypeTag == DataType.影視视频)
            {
                if (strArray.Contains((string)LookupString(770)))
                    str += string.Format((string)LookupString(778), 1);
                if (strArray.Contains((string)LookupString(790)))
                    str += string.Format((string)LookupString(778), 2);
                // TrimEnd removes every trailing comma. If no option matched, str stays empty and
                // an empty RenderTag is set.
                str = str.TrimEnd(',');
                // The raw selection string is saved rather than the built tag, which is what lets
                // ParseRenderTag rebuild the tag later from settings.
                CommonStaticProperty.Instance.Setting.OnlineRes.VideoRenderInfo = StrRenderInfo;
            }
            else if (dataTypeTag == DataType.电子图书)
            {
                if (strArray.Contains((string)LookupString(770)))
                    str += string.Format((string)LookupString(778), 1);
                if (strArray.Contains((string)LookupString(798)))
                    str += string.Format((string)LookupString(778), 4);
                if (strArray.Contains((string)LookupString(816)))
                    str += string.Format((string)LookupString(778), 5);
                str = str.TrimEnd(',');
                CommonStaticProperty.Instance.Setting.OnlineRes.BookRenderInfo = StrRenderInfo;
            }
            else if (dataTypeTag == DataType.图文资料)
            {
                if (strArray.Contains((string)LookupString(790)))
                    str += string.Format((string)LookupString(778), 2);
                if (strArray.Contains((string)LookupString(822)))
                    str += string.Format((string)LookupString(778), 3);
                if (strArray.Contains((string)LookupString(848)))
                    str += string.Format((string)LookupString(778), 6);
                str = str.TrimEnd(',');
                CommonStaticProperty.Instance.Setting.OnlineRes.MaterialRenderInfo = StrRenderInfo;
            }
            else if (dataTypeTag == DataType.随堂练习)
            {
                // The practice type checks one option and saves nothing to settings, so
                // ParseRenderTag returns an empty tag for it.
                if (strArray.Contains((string)LookupString(822)))
                    str += string.Format((string)LookupString(778), 3);
                str = str.TrimEnd(',');
            }

            // The trace writes the tag with every occurrence of string 944 replaced by string 950.
            // Only the logged text changes; str itself is left as built.
            Debug.WriteLine((string)LookupString(874) + str.Replace((string)LookupString(944), (string)LookupString(950)));
            // The tag is assigned last, after any settings write in the branch above.
            ImagePanelVm.Filter.RenderTag = str;
        }

        /// <summary>
        /// This method reads saved settings instead of StrRenderInfo. Any data type other than
        /// video, book or material leaves the tag empty.
        /// </summary>
        private string ParseRenderTag()
        {
            string result;
            try
            {
                string empty = "";
                if (dataTypeTag == DataType.影視视频)
                {
                    // If the saved setting is null, Split throws and the catch below turns that
                    // into an empty tag.
                    string[] strArray = CommonStaticProperty.Instance.Setting.OnlineRes.VideoRenderInfo.Split(';', StringSplitOptions.None);
                    if (strArray.Contains((string)LookupString(770)))
                        empty += string.Format((string)LookupString(778), 1);
                    if (strArray.Contains((string)LookupString(790)))
                        empty += string.Format((string)LookupString(778), 2);
                    empty = empty.TrimEnd(',');
                }
                else if (dataTypeTag == DataType.电子图书)
                {
                    string[] strArray = CommonStaticProperty.Instance.Setting.OnlineRes.BookRenderInfo.Split(';', StringSplitOptions.None);
                    if (strArray.Contains((string)LookupString(770)))
                        empty += string.Format((string)LookupString(778), 1);
                    if (strArray.Contains((string)LookupString(798)))
                        empty += string.Format((string)LookupString(778), 4);
                    if (strArray.Contains((string)LookupString(816)))
                        empty += string.Format((string)LookupString(778), 5);
                    empty = empty.TrimEnd(',');
                }
                else if (dataTypeTag == DataType.图文资料)
                {
                    string[] strArray = CommonStaticProperty.Instance.Setting.OnlineRes.MaterialRenderInfo.Split(';', StringSplitOptions.None);
                    if (strArray.Contains((string)LookupString(790)))
                        empty += string.Format((string)LookupString(778), 2);
                    if (strArray.Contains((string)LookupString(822)))
                        empty += string.Format((string)LookupString(778), 3);
                    if (strArray.Contains((string)LookupString(848)))
                        empty += string.Format((string)LookupString(778), 6);
                    empty = empty.TrimEnd(',');
                }

                result = empty;
            }
            catch (Exception)
            {
                // Any exception while reading or parsing the settings gives an empty tag instead
                // of propagating.
                result = "";
            }

            return result;
        }
    }
}
