using PelneZa.Models;
using System.Collections.Generic;

namespace FirstPage
{
    /// <summary>
    /// The user's favourites: adding a resource locks it up (IsLockUp), adding it again removes it.
    /// </summary>
    public static class CollectImagesManager
    {
        public static void AddOrRemove(ICollection<ResDto> favorites, OnlineResDetailDto res)
        {
            if (favorites.Contains(res))
            {
                favorites.Remove(res);
                res.IsLockUp = false;
            }
            else
            {
                favorites.Add(res);
                res.IsLockUp = true;
            }
        }
    }
}
