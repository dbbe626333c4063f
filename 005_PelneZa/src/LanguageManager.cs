using PelneZa.Languages;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PelneZa
{
    public class LanguageManager : INotifyPropertyChanged
    {
        #region 字段域 

        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static LanguageManager instance;
        private readonly ObservableCollection<LanguageInfo> languages;
        /// <summary>
        /// Null until ChangedLanguage sets it (the client's start does).
        /// </summary>
        private LanguageInfo current;
        /// <summary>
        /// Created once in the constructor and readonly; the Resources property does not return it.
        /// </summary>
        private readonly Resource resource;

        #endregion 字段域  

        #region 构造函数

        [MethodImpl(MethodImplOptions.NoInlining)]
        private LanguageManager()
        {
            // The collection is created empty and readonly; ChangedLanguage adds each language
            // asked for.
            languages = new ObservableCollection<LanguageInfo>();
            resource = new Resource();
        }

        #endregion 构造函数 

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region 属性集

        /// <summary>
        /// 切换语言设置
        /// </summary>
        /// <param name="language"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangedLanguage(Language language)
        {
            var info = languages.FirstOrDefault(l => l.Type == language);
            if (info == null)
            {
                info = new LanguageInfo(language);
                languages.Add(info);
            }
            current = info;
            Resource.Culture = info.Culture;
            RaisePropertyChanged(nameof(Current));
        }

        #endregion 属性集 
        /// <summary>
        /// 语言资源
        /// </summary>
        public IReadOnlyList<LanguageInfo> Languages => languages;

        /// <summary>
        /// 当前语言
        /// </summary>
        public LanguageInfo Current => current;

        /// <summary>
        /// 资源
        /// </summary>
        public Resource Resources => resource;

        /// <summary>
        /// 单实例
        /// </summary>
        public static LanguageManager Instance => instance ?? (instance = new LanguageManager());

        /// <summary>
        /// 按键取当前语言的文字，没有时为键本身
        /// </summary>
        public static string GetValue(string key) => Resource.ResourceManager.GetString(key, Resource.Culture) ?? key;

        #region 方法集
        /// <summary>
        /// 触发属性更改通知
        /// </summary>
        /// <param name="propertyName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
