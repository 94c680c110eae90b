using System.Windows;

namespace XPathDebugger
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Nothing happens here; the first window comes from StartupUri in App.xaml.
        /// </summary>
        public App()
        {
            
        }
    }
}
