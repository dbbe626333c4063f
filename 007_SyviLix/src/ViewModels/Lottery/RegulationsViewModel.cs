/*
 * Defines a Caliburn.Micro screen with a fixed display name and a bindable string collection that
 * nothing here fills.
 */
using Caliburn.Micro;
using System.Collections.ObjectModel;


namespace SyviLix.ViewModels.Lottery
{
    public class RegulationsViewModel : Screen
    {

        public ObservableCollection<string> ContentCollections { get; set; }


        public RegulationsViewModel()
        {
            DisplayName = "玩法说明";
        }

    }
}
