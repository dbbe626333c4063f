/*
 * The shape of a picture-list response: the imgs list that ShowMaxImageViewModel.InitData copies
 * into its own collection.
 */
using System.Collections.Generic;

namespace PelneZa.ViewModels.ImagePanel
{
    public class ResMaxImageDetail
    {
        private List<ResMaxImageInfo> _imgs;

        public List<ResMaxImageInfo> imgs
        {
            get { return _imgs; }
            set {
                this._imgs = value;
  

            }
        }



    }
}
