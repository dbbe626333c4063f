/*
 * Carries the longer-side size and flags that ImageUtil passes to FreeImage for a thumbnail. Its
 * fields are readonly and set only in construction.
 */
using System.Windows;

using MatrixTransforms;

namespace PelneZa
{
    public class ThumbnailGenerationOptions
    {
        public readonly int PreviewThumbBigSide;
        public readonly ThumbnailGenerationFlags ThumbnailGenerationFlags;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ThumbnailGenerationOptions(int previewThumbBigSide, ThumbnailGenerationFlags flags)
        {
        }
    }
}
