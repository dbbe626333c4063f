/*
 * Backs a dialog that shows a project's display settings. Each constructor loads the dialog view.
 * Once the view is loaded, the open animation plays, the settings for the stored project id are
 * fetched from the API, and the VIP flag is copied into Noble. Each bound property raises change
 * notification, so the view updates as the fetch fills the properties in. Indeterminate starts
 * true and is cleared only after a successful fetch. The commands either close the dialog with a
 * true or false result or request the recharge page.
 */
using Caliburn.Micro;
using PelneZa.Enums;
using Newtonsoft.Json;
using Panorama.API;
using System;

namespace Panorama.ViewModels
{
    public class ViewSettingViewModel : Screen
    {
        #region Fields

        /// <summary>
        /// Stays -1 when the parameterless constructor is used, so LoadSettings skips the fetch and
        /// Indeterminate stays true.
        /// </summary>
        int projectId = -1;

        #endregion

        #region Constructors

        public ViewSettingViewModel()
        {
            Indeterminate = true;
            rotateSpeed = RotateSpeed.Slow;

            ViewLoader.LoadForView(this, "View/ViewSetting.xaml", ViewLoader.Type.Dialog);
        }
        public ViewSettingViewModel(int id)
        {
            Indeterminate = true;
            rotateSpeed = RotateSpeed.Slow;

            ViewLoader.LoadForView(this, "View/ViewSetting.xaml", ViewLoader.Type.Dialog);
            projectId = id;
        }

        #endregion

        protected override void OnViewLoaded(object view)
        {
            ViewLoader.PlayOpenAnimation(this, view);

            LoadSettings();
            Noble = LoginInformations.IsVip;
        }

        /// <summary>
        /// Because this method is async void, OnViewLoaded does not wait for the fetch before it
        /// sets Noble.
        /// </summary>
        private async void LoadSettings()
        {
            #region 获取配置
            if (projectId >= 0)
            {
                var result = await Implements.GetAPI().GetSettings(projectId);
                // Only status 1 counts as success; any other status leaves every setting at its
                // default.
                if (result.status == 1)
                {
                    // The anonymous object is a shape template: every field is an int, and a key
                    // absent from the JSON leaves that field at 0.
                    var json = JsonConvert.DeserializeAnonymousType(result.data.ToString(), new
                    {
                        is_autorotate = 0,
                        autorotate_speed = 0,
                        thumbs_open = 0,
                        language = 0,
                        is_planet_open = 0,
                    });
                    DisplayLanguage = (DisplayLanguage)json.language;
                    // A flag is on only when its value is 1; any other number, for example 2,
                    // reads as false.
                    AutoRotate = json.is_autorotate == 1;
                    RotateSpeed = (RotateSpeed)json.autorotate_speed;
                    ScenePreview = json.thumbs_open == 1;
                    OpeningShow = json.is_planet_open == 1;
                    Indeterminate = false;
                }
            }
            #endregion
        }

        #region Properties

        bool indeterminate;
        public bool Indeterminate
        {
            get => indeterminate;
            set => Set(ref indeterminate, value);
        }

        bool noble;
        public bool Noble
        {
            get => noble;
            set => Set(ref noble, value);
        }

        DisplayLanguage language;
        public DisplayLanguage DisplayLanguage
        {
            get => language;
            set => Set(ref language, value);
        }

        bool autoRotate;
        public bool AutoRotate
        {
            get => autoRotate;
            set => Set(ref autoRotate, value);
        }

        RotateSpeed rotateSpeed;
        public RotateSpeed RotateSpeed
        {
            get => rotateSpeed;
            set => Set(ref rotateSpeed, value);
        }

        bool scenePreview;
        public bool ScenePreview
        {
            get => scenePreview;
            set => Set(ref scenePreview, value);
        }

        bool openingShow;
        public bool OpeningShow
        {
            get => openingShow;
            set => Set(ref openingShow, value);
        }

        #endregion
        #region Commands

        public void PurchasePermission()
        {
            Tuple<RechargeTypeEnum, RechargePageEnum> t =
                Tuple.Create(RechargeTypeEnum.VIP | RechargeTypeEnum.Planet, RechargePageEnum.Shared);
            // The recharge request goes to the "OpenRecharge" service, paired with the page it
            // should open on.
            PelneZa.GlobalInfo.Service.Invoke("OpenRecharge", t);
        }

        public void Cancel()
        {
            this.TryCloseAsync(false);
        }

        public void Confirm()
        {
            this.TryCloseAsync(true);
        }

        #endregion
    }
}
