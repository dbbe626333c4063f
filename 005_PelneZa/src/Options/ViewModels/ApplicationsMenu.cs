using Caliburn.Micro;
namespace PelneZa.Options.ViewModels;

/// <summary>
/// Bindable menu entry; each setter raises change notification with the property name, so views
/// stay in step with edits.
/// </summary>
public class ApplicationsMenu : PropertyChangedBase
{
    /// <summary>
    /// Installation and Display start true unless the constructor passes otherwise.
    /// </summary>
    private bool installation = true;

    private bool display = true;

    private string? applications;

    private string? path;

    private int maxVersion;

    public bool Installation
    {
        get => installation;
        set { installation = value; NotifyOfPropertyChange(); }
    }

    public bool Display
    {
        get => display;
        set { display = value; NotifyOfPropertyChange(); }
    }

    public string? Applications
    {
        get => applications;
        set { applications = value; NotifyOfPropertyChange(); }
    }

    public string? Path
    {
        get => path;
        set { path = value; NotifyOfPropertyChange(); }
    }

    public int MaxVersion
    {
        get => maxVersion;
        set { maxVersion = value; NotifyOfPropertyChange(); }
    }

    /// <summary>
    /// The constructor goes through the setters, so each assignment raises a change notification.
    /// </summary>
    public ApplicationsMenu(int maxVersion, string apps, string path, bool install, bool display)
    {
        MaxVersion = maxVersion;
        Applications = apps;
        Path = path;
        Installation = install;
        Display = display;

    }
}
