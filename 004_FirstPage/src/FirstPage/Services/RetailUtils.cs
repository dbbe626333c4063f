namespace FirstPage
{
    /// <summary>
    /// The seller a retail build is sold through; id 0 unless the host sets it.
    /// </summary>
    public static class RetailUtils
    {
        public static Seller Seller { get; set; } = new Seller();
    }

    public class Seller
    {
        public int id { get; set; }
    }
}
