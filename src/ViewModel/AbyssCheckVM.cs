/*
 * Wraps an Expedition for binding; the constructor assigns through the property setter, so the
 * Expedition change notification fires at construction.
 */
using LoaCheck.Code;

namespace LoaCheck.ViewModel
{
    public class AbyssCheckVM : ViewModelBase
    {
        private Model.Expedition _expedition = new Model.Expedition();
        public Model.Expedition Expedition 
        {
            get { return _expedition; }
            set
            {
                _expedition = value;
                OnPropertyChanged("Expedition");
            }
        }

        public AbyssCheckVM(Model.Expedition expedition) {
            this.Expedition = expedition;
        }

    }
}
