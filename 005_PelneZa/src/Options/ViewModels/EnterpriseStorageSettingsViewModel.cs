using Caliburn.Micro;
using System.Configuration;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// 企业仓库设置：群晖(NAS)地址、账户与局域网 MySQL 数据库；保存在 appSettings，连接时交给 <see cref="NasUtil"/>
    /// </summary>
    public class EnterpriseStorageSettingsViewModel : Screen
    {
        /// <summary>
        /// Starts from the saved appSettings, else from what NasUtil holds now.
        /// </summary>
        public EnterpriseStorageSettingsViewModel()
        {
            var settings = ConfigurationManager.AppSettings;
            NasAddress = settings["NasAddress"] ?? NasUtil.Address;
            NasAccount = settings["NasAccount"] ?? NasUtil.Account;
            UseMySQL = bool.TryParse(settings["UseMySQL"], out var useMySql) ? useMySql : NasUtil.IsUseMySql;
            MySQLServer = settings["MySQLServer"] ?? NasUtil.MySql?.Address;
            MySQLPort = settings["MySQLPort"] ?? NasUtil.MySql?.Port.ToString() ?? "3306";
            MySQLAccount = settings["MySQLAccount"] ?? NasUtil.MySql?.Account;
            MySQLPassword = settings["MySQLPassword"] ?? NasUtil.MySql?.Password;
            bool.TryParse(settings["ImportBaseDataToMySQL"], out var import);
            ImportBaseDataToMySQL = import;
        }

        /// <summary>
        /// 群晖地址
        /// </summary>
        public string NasAddress { get; set; }

        /// <summary>
        /// 群晖账户
        /// </summary>
        public string NasAccount { get; set; }

        /// <summary>
        /// 是否启用数据库
        /// </summary>
        public bool UseMySQL { get; set; }

        /// <summary>
        /// MySQL 地址
        /// </summary>
        public string MySQLServer { get; set; }

        /// <summary>
        /// MySQL 端口
        /// </summary>
        public string MySQLPort { get; set; }

        /// <summary>
        /// MySQL 账号
        /// </summary>
        public string MySQLAccount { get; set; }

        /// <summary>
        /// MySQL 密码
        /// </summary>
        public string MySQLPassword { get; set; }

        /// <summary>
        /// 导入基础数据到 MySQL
        /// </summary>
        public bool ImportBaseDataToMySQL { get; set; }

        /// <summary>
        /// 连接群晖：保存设置，交给 NasUtil，并以地址能否访问为连接状态
        /// </summary>
        public void ConnectionNAS()
        {
            SettingsHelper.UpdateSetting("NasAddress", NasAddress ?? "");
            SettingsHelper.UpdateSetting("NasAccount", NasAccount ?? "");
            SettingsHelper.UpdateSetting("UseMySQL", UseMySQL ? "true" : "false");
            SettingsHelper.UpdateSetting("MySQLServer", MySQLServer ?? "");
            SettingsHelper.UpdateSetting("MySQLPort", MySQLPort ?? "");
            SettingsHelper.UpdateSetting("MySQLAccount", MySQLAccount ?? "");
            SettingsHelper.UpdateSetting("MySQLPassword", MySQLPassword ?? "");
            SettingsHelper.UpdateSetting("ImportBaseDataToMySQL", ImportBaseDataToMySQL ? "true" : "false");

            NasUtil.Address = NasAddress;
            NasUtil.Account = NasAccount;
            NasUtil.IsUseMySql = UseMySQL;
            NasUtil.MySql = UseMySQL ? new AccountInfo(MySQLServer, MySQLAccount, MySQLPassword, int.TryParse(MySQLPort, out var port) ? port : 3306) : null;
            NasUtil.IsConnect = !string.IsNullOrEmpty(NasAddress) && NasUtil.IsExistFolder(NasAddress);
        }
    }
}
