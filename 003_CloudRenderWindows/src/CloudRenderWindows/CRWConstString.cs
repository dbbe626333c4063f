namespace CloudRenderWindows
{
    /// <summary>
    /// Stand-in for the module's hidden string table: it decodes nothing. Each member only returns its own
    /// name; the real values are not written here.
    /// </summary>
    public static class CRWConstString
    {
        public static string number0 => nameof(number0);
        public static string number1 => nameof(number1);
        public static string numberb9795dcaf49f4434902bf44b0c134759 => nameof(numberb9795dcaf49f4434902bf44b0c134759);
        public static string c4ca4238a0b923820dcc509a6f75849b => nameof(c4ca4238a0b923820dcc509a6f75849b);
        public static string IsUse => nameof(IsUse);
        public static string differUseIsRender => nameof(differUseIsRender);
        public static string differUseIsBug => nameof(differUseIsBug);
        public static string Warn => nameof(Warn);
    }
}
