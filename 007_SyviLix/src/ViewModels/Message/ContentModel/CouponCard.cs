/*
 * Holds one coupon shown as a message card and redeems it when Use is called. For the PurchaseVIP
 * and 续费 scenarios, Use first runs an in-app Alipay payment for Price and posts to Url only if
 * that payment returns true. Other scenarios post to Url directly. The response is read as a
 * CouponsExchangeModel, and the coupon list on MainModel.Instance is then refreshed.
 */
using System;
using Caliburn.Micro;
using SyviLix.Packages.Alipay.Server;
using PelneZa.Models.Api.User;
using Newtonsoft.Json;

namespace SyviLix.ViewModels.Message.ContentModel;

public class CouponCard : PropertyChangedBase, ICard
{
    /// <summary>
    /// 是否显示
    /// </summary>
    public bool Display { get; set; } = true;

    private bool _IsUsed;

    public CouponsState State { get; set; }

    public int Id { get; set; }

    public CouponScenarios Scenarios { get; set; }

    private string _Title;

    public string Title
    {
        get => _Title;
        set
        {
            _Title = value;
            NotifyOfPropertyChange();
        }
    }

    public string Content
    {
        get;
        set;
    }

    private DateTime _ExpirationDays;

    public DateTime ExpirationDays
    {
        get => _ExpirationDays;
        set
        {
            _ExpirationDays = value;
            NotifyOfPropertyChange();
        }
    }

    private double _Price;

    public double Price
    {
        get => _Price;
        set
        {
            _Price = value;
            NotifyOfPropertyChange();
        }
    }
    public CouponUnit Unit { get; set; }

    public string Url { get; set; }

    public async void Use()
    {
        string result;
        if (Scenarios == CouponScenarios.PurchaseVIP || Scenarios == CouponScenarios.续费)
        {
            if (await VipPayment.OrderAndPayView(Packages.Alipay.Shared.AliPaymentType.InAppPayment, Price))
            {
                result = await PelneZa.GlobalInfo.Web.PostAsync<string>(Url, null);
            }
            else
            {
                // A declined or failed payment is turned into the same JSON shape with data false,
                // so the parsing below treats both paths alike.
                result = JsonConvert.SerializeObject(new
                {
                    data = false,
                });
            }
        }
        else
        {
            result = await PelneZa.GlobalInfo.Web.PostAsync<string>(Url, null);
        }
        // An exception while parsing the response shows a failure message box and leaves _IsUsed
        // unchanged.
        try
        {
            var Model = JsonConvert.DeserializeObject<CouponsExchangeModel>(result);
            _IsUsed = Model.Data;
        }
        catch (Exception e)
        {
            HandyControl.Controls.MessageBox.Show("兑换失败");
        }

        // This runs after success and failure alike, and is skipped when no MainModel instance
        // exists.
        MainModel.Instance?.Coupon.Refresh();
    }
}
