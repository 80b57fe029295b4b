// Stands in for the partial that the Silverlight build makes from MainPage.xaml.
namespace ChinookMusicStoreApp
{
    using System.Windows.Controls;

    public partial class MainPage
    {
        internal Grid LayoutRoot;

        private void InitializeComponent()
        {
            this.LayoutRoot = new Grid { Name = "LayoutRoot" };
            this.Content = this.LayoutRoot;
        }
    }
}
