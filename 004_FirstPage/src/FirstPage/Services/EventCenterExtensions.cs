namespace FirstPage
{
    public static class EventCenterExtensions
    {
        /// <summary>
        /// Asks the image cards to refresh for a resource (event "RefImgCard", argument the resource).
        /// </summary>
        public static void RefImgCard(this EventCenter center, object sender, object res)
        {
            center.Publish("RefImgCard", res);
        }
    }
}
