namespace LocalManagement.ViewModels.MyAdd.Inspiration
{
    public partial class SyncInspirationViewModel:PelneZa.ScreenEx
    {
    }
}
