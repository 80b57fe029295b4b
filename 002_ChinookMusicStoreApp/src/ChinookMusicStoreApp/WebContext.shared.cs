namespace ChinookMusicStoreApp
{
    using System.Windows.Ria;
    using ChinookEDM;


    /// <summary>
    /// Current returns the shared base instance cast to WebContext, throwing if another type was
    /// registered.
    /// </summary>
    public sealed class WebContext : WebContextBase
    {
        public static new WebContext Current
        {
            get
            {
                return ((WebContext)(WebContextBase.Current));
            }
        }
    }
}
