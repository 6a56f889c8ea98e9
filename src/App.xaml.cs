using System.Windows;

namespace LoaCheck
{
    /// <summary>
    /// The program: it opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
    }
}
