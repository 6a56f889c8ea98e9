using LoaCheck.Code.Database;
using LoaCheck.ViewModel;
using System.Windows;

namespace LoaCheck.View
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        public delegate void SaveHeight(double height);
        /// <summary>
        /// Raised with the window's height whenever it changes.
        /// </summary>
        public static SaveHeight OnSaveHeight;

        /// <summary>
        /// The view model is filled before the bindings are built: its view-model properties
        /// raise no change notice, and Init already reads this window's DataContext.
        /// </summary>
        public MainWindow()
        {
            MainWindowVM mainWindowVM = new MainWindowVM();
            DataContext = mainWindowVM;
            mainWindowVM.Init();
            mainWindowVM.IsCardCheck = mainWindowVM.IsCardCheck;
            InitializeComponent();
            double height = Database.LoadSize();
            if (height > 0)
                Height = height;
            SizeChanged += (sender, e) => OnSaveHeight?.Invoke(ActualHeight);
            Closing += (sender, e) => mainWindowVM.Close(false);
        }
    }
}
