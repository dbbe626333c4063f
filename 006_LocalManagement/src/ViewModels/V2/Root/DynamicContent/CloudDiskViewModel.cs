/*
 * Holds cloud storage quota figures for a screen as bindable properties, each raising change
 * notifications through Set. The constructor seeds defaults and display text. LoadData fetches
 * quota data from the API when a user is cached and passes it to SetInfo, which overwrites every
 * figure and recomputes the usage text and progress percentage. UpgradeCloudSpace records a
 * behaviour and opens the recharge window.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using Newtonsoft.Json;

namespace LocalManagement.ViewModels.V2.Root.DynamicContent
{
    public class CloudDiskViewModel : ScreenEx
    {
        #region 是否开通会员

        private bool _isVip;

        //是否为会员
        public bool IsVip
        {
            get => _isVip;
            set
            {
                Set(ref _isVip, value);
            }
        }

        #endregion

        #region 普通

        private int _commonSize;
        public int CommonSize
        {
            get => _commonSize;
            set
            {
                Set(ref _commonSize, value);
            }
        }

        #endregion

        #region 会员

        private int _vipSize;
        public int VipSize
        {
            get => _vipSize;
            set
            {
                Set(ref _vipSize, value);
            }
        }

        #endregion

        #region 全部空间大小

        private int _totalSize;

        //全部空间
        public int TotalSize
        {
            get => _totalSize;
            set
            {
                Set(ref _totalSize, value);
            }
        }

        #endregion

        #region 剩余空间

        private int _remainSize;

        /// <summary>剩余空间</summary>
        public int RemainSize
        {
            get => _remainSize;
            set
            {
                Set(ref _remainSize, value);
            }
        }

        #endregion

        #region 单位文本

        private string _cellDescribe;

        public string CellDescribe
        {
            get => _cellDescribe;
            set
            {
                Set(ref _cellDescribe, value);
            }
        }

        #endregion

        #region 详细文本

        private string _detailDescribe;

        public string DetailDescribe
        {
            get => _detailDescribe;
            set
            {
                Set(ref _detailDescribe, value);
            }
        }

        #endregion

        #region 进度条的值

        private int _progressBarValue;

        //进度条的值
        public int ProgressBarValue
        {
            get => _progressBarValue;
            set
            {
                Set(ref _progressBarValue, value);
            }
        }

        #endregion

        public CloudDiskViewModel() //构造函数
        {
            // Backing fields are assigned directly, bypassing Set, so no change notifications
            // fire. With total and remaining both 5, the usage text reads "0GB/5GB".
            _commonSize = 5;
            _vipSize = 1000;
            _totalSize = 5;
            _remainSize = 5;
            _progressBarValue = 100;

            CellDescribe = $"{TotalSize - RemainSize}GB/{TotalSize}GB"; //显示空间比例
            DetailDescribe = $"您当前空间为{CommonSize}GB，会员空间为{VipSize}GB"; //详细内容
        }

        /// <summary>
        /// Runs the fetch only when GlobalCache.UserInfo is non-null. Otherwise the constructor
        /// defaults stay in place.
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();
            if (GlobalCache.UserInfo != null)
            {
                var info = await GetCloudSpaceInfoAsync();
                // Runs after the await, so the properties are replaced once the API call
                // completes.
                SetInfo(info);
            }
        }

        #region 设置云存储空间

        /// <summary>
        /// 设置云存储空间
        /// </summary>
        public void SetInfo(LocalManagement.Models.V2.Api.CloudSpaceApiInfo info)
        {
            if (info != null)
            {
                // Only an is_vip value of exactly 1 counts as a member. Any other value gives
                // false.
                IsVip = info.is_vip == 1;
                CommonSize = info.user_space_size;
                VipSize = info.vip_space_size;
                RemainSize = info.user_surplus_space_size;
                TotalSize = info.user_total_space_size;
                // Uses the values just assigned: used space is total minus remaining, e.g. total
                // 1000 and remaining 250 gives "750GB/1000GB".
                CellDescribe = $"{TotalSize - RemainSize}GB/{TotalSize}GB"; //显示空间比例
                DetailDescribe = $"您当前空间为{CommonSize}GB，会员空间为{VipSize}GB"; //详细内容
                // Multiplying by 1.0 forces floating-point division, so 750/1000 gives 0.75, then
                // 75, instead of integer 0. If TotalSize is 0 the result is NaN or infinity, and
                // Convert.ToInt32 throws OverflowException.
                ProgressBarValue = Convert.ToInt32((TotalSize - RemainSize) * 1.0 / TotalSize * 100);
            }
        }

        #endregion

        #region 从网络获取云存储空间信息

        /// <summary>
        /// 从网络获取云存储空间信息
        /// </summary>
        public static async Task<LocalManagement.Models.V2.Api.CloudSpaceApiInfo> GetCloudSpaceInfoAsync()
        {
            IMyAddApi api = MyAddApi.GetMyAddApi();
            var result = await api.GetCloudSpaceInfoAsync();

            // Returns only the data payload. SetInfo does nothing when it is null.
            return result.data;
        }

        #endregion

        #region 升级云空间

        /// <summary>
        /// 升级云空间
        /// </summary>
        public void UpgradeCloudSpace()
        {
            // The behaviour is recorded before the recharge window is shown. The argument 3 is
            // passed through unchanged.
            GlobalCache.RecordUserBehavior(BehaviorUid.Classify5); //记录用户行为
            GlobalCache.ShowRechargeWindow(3); //打开会员充值界面
        }

        #endregion
    } //模型
}
