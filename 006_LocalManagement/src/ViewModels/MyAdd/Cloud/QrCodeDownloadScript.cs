/*
 * Turns a JSON download result into a DownloadDataResult and passes it to the view model it was
 * built with; a null result is instead logged with the raw JSON and reported through that view
 * model.
 */
using PelneZa;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.ViewModels.MyAdd.Cloud
{
    public class QrCodeDownloadScript
    {
        private readonly DownloadLocalResViewModel vm;
        public QrCodeDownloadScript(DownloadLocalResViewModel vm)
        {
            this.vm = vm;
        }

        public void QRDownloadCallback(string json)
        {
            DownloadDataResult dataResult = JsonHelper.JsonDeserialize<DownloadDataResult>(json);
            // Returning here keeps QrCodeDownloadRes from ever receiving null.
            if (dataResult == null)
            {
                GlobalInfo.Log.Error(string.Format("QR code download result could not be parsed: {0}", json));
                this.vm.ShowMessage("下载脚本接口执行失败！");
                return;
            }
            this.vm.QrCodeDownloadRes(dataResult);
        }
    }
}
