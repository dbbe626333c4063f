using System.Collections.Generic;

namespace ResourceStrings
{
    /// <summary>
    /// Stand-in for the string table the code looks its hidden strings up in. It decodes
    /// nothing: an id the code uses as a key (a registered service's name, a cache, dictionary,
    /// header or form key, a property, element or resource name, a file it writes and reads
    /// back, a marker it matches) gives an opaque key for its id ("s" + id); every other id
    /// (texts, formats, patterns) gives an empty string, as GlobalRes and InterTools do. Never
    /// the hidden text.
    /// </summary>
    internal static class ResourceLookup
    {
        private static readonly HashSet<int> KeyIds = new HashSet<int>
        {
            15814, 15876, 15926, 15988, 16120, 16196, 16258, 16566,   // services (MainViewModel)
            18374, 29988,                                             // cache keys of the two trees
            54160, 54186, 54210, 54224, 54242, 54258, 54284, 54316,   // header names (PanoramaApi)
            54570, 54818, 54852, 54886,                               // form and dictionary keys
            29034, 42370, 46046, 54802, 54832,                        // property names read from results
            35344, 35710, 35732, 35754, 35794, 35820, 35852, 35880, 35916, 35962, // TreeViewEx properties
            24548, 24610,                                             // element names (RendererInfo)
            11778, 11802, 14324, 42304,                               // resource keys, item tag
            22896, 22914,                                             // the folder part replaced (OldDataToNewDataTip)
            22946, 22980, 23024, 23414, 23446, 23568, 23602, 23620,   // its files and folders, written and read back
            30452, 30478, 30508, 55308,                               // panorama id and message markers (PanoramaUtil)
        };

        public static string GetResource(int id)
        {
            return KeyIds.Contains(id) ? "s" + id : string.Empty;
        }
    }
}
