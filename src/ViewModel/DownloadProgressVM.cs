/*
 * Holds a progress value and a text for a download view; each setter stores its value and raises
 * its own change notification, and ProgressBar has no range check.
 */
namespace LoaCheck.ViewModel
{
    public class DownloadProgressVM : ViewModelBase
    {
        private float _progressBar;
        private string _data = "";

        public float ProgressBar
        {
            get { return _progressBar; }
            set
            {
                this._progressBar = value;
                this.OnPropertyChanged("ProgressBar");
            }
        }
        public string Data
        {
            get { return _data; }
            set
            {
                this._data = value;
                this.OnPropertyChanged("Data");
            }
        }
    }
}
