/*
 * Holds a shared identity value of WPF's Matrix. The class is abstract, so its static members are
 * used without an instance.
 */
using System.Windows;
using System.Windows.Media;

namespace MatrixTransforms
{
    abstract class MatrixFactory
    {
        /// <summary>
        /// The arguments are m11, m12, m21, m22, offsetX, offsetY, so this matrix has 1 on the
        /// diagonal and no offset, and it maps any point to itself: (3, 4) stays (3, 4). Matrix is
        /// a struct, so reading the field gives a copy. Because the field is readonly, a mutating
        /// call such as Translate made on it works on a temporary copy and leaves Identity
        /// unchanged.
        /// </summary>
        public static readonly System.Windows.Media.Matrix Identity = new System.Windows.Media.Matrix(1d, 0d, 0d, 1d, 0d, 0d);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Matrix CreateTranslation(double offsetX, double offsetY)
        {
            return default(System.Windows.Media.Matrix);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Matrix Translate(System.Windows.Media.Matrix matrix, double offsetX, double offsetY)
        {
            return default(System.Windows.Media.Matrix);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Matrix CreateFromComponents(double m11, double m12, double m21, double m22)
        {
            return default(System.Windows.Media.Matrix);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Matrix ApplyAffine(System.Windows.Media.Matrix matrix, double m11, double m12, double m21, double m22)
        {
            return default(System.Windows.Media.Matrix);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Media.Matrix CreateRotation(double angle)
        {
            return default(System.Windows.Media.Matrix);
        }
    }

}
