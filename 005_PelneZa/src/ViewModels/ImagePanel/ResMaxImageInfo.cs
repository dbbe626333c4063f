/*
 * One picture entry with a thumbnail address and a full-size address, stepped through by
 * ShowMaxImageViewModel.
 */
namespace PelneZa.ViewModels.ImagePanel
{
    public class ResMaxImageInfo:NotifyBase
    {


        private string _thuimg88;

        public string thuimg88
        {
            get { return _thuimg88; }
            set
            {
                this._thuimg88 = value;
                // The field is written before Set gets the value parameter, so the getter already
                // returns the new value whatever Set does.
                this.Set(ref value, nameof(this.thuimg88));
            }
        }

        private string _fullimg;

        public string fullimg
        {
            get { return _fullimg; }
            set {
                this._fullimg = value;
                this.Set(ref value, nameof(this.fullimg));
            }
        }
    }
}
