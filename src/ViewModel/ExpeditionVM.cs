/*
 * ViewModelBase subclass adding only an internal Close(bool) method.
 */
using LoaCheck.Code;

namespace LoaCheck.ViewModel
{
    public class ExpeditionVM : ViewModelBase
    {
        internal void Close(bool isClosing = false)
        {

        }
    }
}
