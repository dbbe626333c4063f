/*
 * A Caliburn.Micro screen that exposes one search command. The command is built the first time it
 * is read and then reused, and running it changes no state.
 */
using Caliburn.Micro;

namespace PelneZa.ViewModels.Detail
{
    public class DetailAppendSearchViewModel : Screen
    {
        public DetailAppendSearchViewModel()
        {
          

        }
        private RelayCommand _SearchCmd;

        protected override void OnViewLoaded(object view)
        { 
        }


        public RelayCommand SearchCmd
        {
            get
            {
                // The command is created on the first read, so every binding to SearchCmd gets the
                // same instance.
                if (this._SearchCmd == null)
                {
                    this._SearchCmd = new RelayCommand(a => {

                    
                    });
                }

                return this._SearchCmd;
            }
        }
    }
}
