/*
 * A Caliburn.Micro screen with no members of its own.
 */
using Caliburn.Micro;

namespace PelneZa.Options.ViewModels
{
    public class ExportStorageViewModel : Screen
    {
    }
}
