using PelneZa;
using System.Windows;

namespace FirstPage.ViewModels
{
    public class CopyrightViewModel : ScreenEx
    {
        /// <summary>
        /// The body is empty, so construction only runs ScreenEx's parameterless base constructor.
        /// </summary>
        public CopyrightViewModel()
        {

        }
    }
}
