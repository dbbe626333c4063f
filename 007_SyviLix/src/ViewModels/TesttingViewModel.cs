/*
 * A test screen that drives shared UI helpers from buttons. Loadeding builds one sample comment
 * with two images and publishes it as the Comments collection, wrapping the work in CM's busy
 * state. Other actions open image windows, show dialogs with various CM.Dialog overloads, toggle a
 * popup flag, or open a page through the browser service resolved from IoC.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using SyviLix.ViewModels.Dialog;
using SyviLix.Views.Dialog;
using PelneZa.Controls;
using SyviLix.Controls;
using KuWebHelper;
using System.Windows.Controls;

namespace SyviLix.ViewModels
{
    public class TesttingViewModel : Screen
    {
        public string Url { get; set; } = "";
        public bool Popup { get; set; } = false;
        public int Coins1 { get; set; } = 0;
        public int Coins2 { get; set; } = 0;
        /// <summary>
        /// Stays null until Loadeding replaces it with a new collection.
        /// </summary>
        public IObservableCollection<RichContentTest> Comments { get; set; }

        public TesttingViewModel() : base()
        {
            
        }

        public async void Loadeding()
        {
            List<RichContentTest> comments = new List<RichContentTest>();
            // Busyise and ResetBusyise bracket the list building, and the busy state is reset
            // before the collection is handed to the view.
            CM.Busyise();
            RichContentTest comment1 = new RichContentTest()
            {
                Content = "https://upload-static.example/standard/67915/image/2020923/d5c301019e43b6246cfb620f8410bddd.jpg",
                Images = new List<string>()
                {
                    "https://upload-static.example/standard/73715/image/20205811/52CA436C353647BBAB21C46BC3EB6BC4.jpg",
                    "https://upload-static.example/standard/73715/image/20205811/F1FD50E3FBE849578774C3D9EAB9ECE1.jpg"
                }
            };
            comments.Add(comment1);
            CM.ResetBusyise();
            // Replaces the whole collection rather than adding to an existing one, so each call
            // discards earlier items.
            Comments = new BindableCollection<RichContentTest>(comments);
        }

        public void Sender(SendContentEventArgs a)
        {
            // Walks the top-level blocks of the sent document.
            foreach (var item in a.Document.Blocks)
            {
                
            }
        }

        public void Window() 
        {
            CM.Window("https://notes.example/res/sample-1.jpg");
        }

        public void Window1()
        {
            CM.Window("https://notes.example/res/sample-2.jpg");
        }

        public void Dialog()
        {
            CM.Dialog<Loading>();
        }

        public void Dialog1()
        {
            // Dialog1 to Dialog3 show the same content and loading pair and differ only in the
            // extra arguments, so each button exercises one overload.
            CM.Dialog<CustomContent_1, Loading>();
        }

        public void Dialog2()
        {
            CM.Dialog<CustomContent_1, Loading>(true);
        }

        public void Dialog3()
        {
            CM.Dialog<CustomContent_1, Loading>(true, 400);
        }

        public void PopupButton()
        {
            Popup = !Popup;
        }

        public void ToWeb()
        {
            // The browser service is looked up from the IoC container on each call, not held in a
            // field.
            IoC.Get<PelneZa.IBrowserService>().Open("https://portal.example/");
        }
    }

    public class RichContentTest
    {
        public string Content { get; set; }
        public List<string> Images { get; set; }
    }
}
