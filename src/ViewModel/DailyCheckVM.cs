/*
 * View model with no members of its own beyond ViewModelBase.
 */
namespace LoaCheck.ViewModel
{
    public class DailyCheckVM : ViewModelBase
    {
    }
}
