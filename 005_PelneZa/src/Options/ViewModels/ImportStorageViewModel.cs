/*
 * Declares a Caliburn.Micro screen that has only an empty constructor and holds no state.
 */
using System.Windows;
using Caliburn.Micro;
using Newtonsoft.Json;
using static System.String;

namespace PelneZa.Options.ViewModels
{
    public class ImportStorageViewModel : Screen
    {
        public ImportStorageViewModel()
        {
            
        }
    }
}
