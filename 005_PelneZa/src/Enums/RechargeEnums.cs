using System;

namespace PelneZa.Enums
{
    /// <summary>
    /// 充值的类型
    /// </summary>
    [Flags]
    public enum RechargeTypeEnum
    {
        Common = 0,
        Alipay = 1 << 0,
        ChildWindow = 1 << 1,
        Enterprise = 1 << 2,
        ExchangeCardAndAccount = 1 << 3,
        Gold = 1 << 4,
        HFQ = 1 << 5,
        Member = 1 << 6,
        Noble = 1 << 7,
        Personal = 1 << 8,
        Planet = 1 << 9,
        Shell = 1 << 10,
        ShellVip = 1 << 11,
        User = 1 << 12,
        VIP = 1 << 13,
        VXCard = 1 << 14,
        Vip = 1 << 15
    }

    /// <summary>
    /// 充值的页面
    /// </summary>
    public enum RechargePageEnum
    {
        Normal,
        Buy,
        ChangeRechargeType,
        IncomeMain,
        Noble,
        OfficialLst,
        Other,
        Shared,
        Sub,
        Vip
    }
}
