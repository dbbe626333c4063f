using Caliburn.Micro;
using PelneZa.Models;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa
{
    /// <summary>
    /// 视图模型基类：首次/再次加载视图、确定/取消、关闭和消息提示
    /// </summary>
    public class ScreenEx : Screen
    {
        /// <summary>
        /// 对话框的结果：确定为 true
        /// </summary>
        public bool isConfirm;

        private bool _isFirstLoadView = true;

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var isFirst = _isFirstLoadView;
            _isFirstLoadView = false;
            OnViewLoadedEx(isFirst, view);
        }

        protected override async Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            await base.OnInitializeAsync(cancellationToken);
            await OnViewInitAsync();
        }

        /// <summary>
        /// 视图加载后调用，isFirstLoadView 为第一次加载
        /// </summary>
        protected virtual void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            if (isFirstLoadView)
                LoadData();
        }

        /// <summary>
        /// 初始化时调用
        /// </summary>
        protected virtual Task OnViewInitAsync() => Task.CompletedTask;

        /// <summary>
        /// 加载数据
        /// </summary>
        public virtual void LoadData()
        {
        }

        /// <summary>
        /// 确定：以确定的结果关闭
        /// </summary>
        public virtual void Determine()
        {
            isConfirm = true;
            Passive();
        }

        /// <summary>
        /// 取消：不确定，关闭
        /// </summary>
        public virtual void Cancel()
        {
            isConfirm = false;
            Passive();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public virtual void Delete()
        {
        }

        /// <summary>
        /// 视图再次被激活时以新的搜索条件刷新数据
        /// </summary>
        public virtual void ActivateViewRefreshData(SearchResInfo searchInfo)
        {
            LoadData();
        }

        /// <summary>
        /// 执行任务，返回是否成功
        /// </summary>
        public virtual Task<bool> ExecuteTask() => Task.FromResult(true);

        /// <summary>
        /// 以 <see cref="isConfirm"/> 为结果关闭
        /// </summary>
        public void Passive() => TryClose(isConfirm);

        /// <summary>
        /// 请求关闭
        /// </summary>
        public void RequestClose() => TryClose();

        public void TryClose(bool? dialogResult = null) => TryCloseAsync(dialogResult);

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => NotifyOfPropertyChange(propertyName);

        protected bool SetAndNotify<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            NotifyOfPropertyChange(propertyName);
            return true;
        }

        public MessageBoxResult ShowMessage(string message, MessageBoxButton button = MessageBoxButton.OK)
        {
            return MessageBox.Show(message, "提示", button);
        }

        public void ShowSnackMsg(string message) => GlobalInfo.Tip.ShowCenterTip(message, this);

        public void ShowLoading(string message)
        {
            GlobalInfo.Tip.ShowCenterTip(message, this);
            GlobalInfo.Tip.ShowProgressBar(true);
        }

        public void HideLoading() => GlobalInfo.Tip.ShowProgressBar(false);

        /// <summary>
        /// 关闭客户端的主窗口
        /// </summary>
        protected static void TryCloseManage()
        {
            GlobalInfo.MainWindow?.Close();
        }

        /// <summary>
        /// 以当前用户调用后台接口
        /// </summary>
        public Task<WebResult> GotoETaskCrden(string apiPath, object param) => GlobalInfo.Web.PostAsync<WebResult>(apiPath, param);
    }
}
