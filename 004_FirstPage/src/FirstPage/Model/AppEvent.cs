namespace FirstPage.Model
{
    /// <summary>
    /// Names of the module's service calls (IMgService.Invoke).
    /// </summary>
    public enum AppEvent
    {
        RechargeTabSwitch
    }
}
