// Stands in for the partial that the Silverlight build makes from App.xaml.
namespace ChinookMusicStoreApp
{
    public partial class App
    {
        private void InitializeComponent()
        {
            this.ApplicationLifetimeObjects.Add(new WebContext());
        }
    }
}
