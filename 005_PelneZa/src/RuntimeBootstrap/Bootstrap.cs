// Stand-in for the protector's start-up and hidden-string table (its own class is missing): it decodes
// nothing. The lookups give an opaque key per id ("s" + id), never the hidden text.
namespace RuntimeBootstrap
{
    public static class Bootstrap
    {
        public static void EnsureStarted()
        {
        }

        public static void EnsureLoaded()
        {
        }

        public static void gEerlAFD91()
        {
        }

        /// <summary>Decodes nothing: an opaque key for the id.</summary>
        public static string kcCrrJFK0Q(int id) => "s" + id;
    }
}
