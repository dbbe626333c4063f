/*
 * Holds one reply in a feedback thread: who sent it, its text, and two lists of strings for
 * thumbnails and full images. Each setter raises a property change for the bound view. Changing a
 * list's contents in place raises nothing, because only assigning the property notifies.
 */
using System.Collections.Generic;
using Caliburn.Micro;

namespace SyviLix.ViewModels.Message.ContentModel;

public class Feedback:PropertyChangedBase
{
    private FromerModel _Fromer;

    public FromerModel Fromer
    {
        get => _Fromer;
        set
        {
            _Fromer = value;
            NotifyOfPropertyChange();
        }
    }

    private string _Content;

    public string Content
    {
        get => _Content;
        set
        {
            _Content = value;
            NotifyOfPropertyChange();
        }
    }

    private List<string> _Thumbnails;

    public List<string> Thumbnails
    {
        get => _Thumbnails;
        set
        {
            _Thumbnails = value;
            NotifyOfPropertyChange();
        }
    }

    private List<string> _Images;

    public List<string> Images
    {
        get => _Images;
        set
        {
            _Images = value;
            NotifyOfPropertyChange();
        }
    }
}
