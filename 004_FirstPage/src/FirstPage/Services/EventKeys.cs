namespace FirstPage
{
    public static class EventKeys
    {
        public const string ToggleNavigation = "ToggleNavigation";
    }
}
