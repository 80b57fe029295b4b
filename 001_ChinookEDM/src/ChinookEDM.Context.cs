/*
 * Provides the object context for the Album and Artist entities, using the entity container named
 * ChinookEntities. The constructors differ only in where the connection comes from, and each one
 * turns on lazy loading, so navigation properties such as Album.Artist can load on first access.
 */
namespace ChinookEDM
{
    using System.Data.Objects;
    using System.Data.EntityClient;

    public class ChinookEntities : ObjectContext
    {
        public ChinookEntities()
            : base("name=ChinookEntities", "ChinookEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public ChinookEntities(string connectionString)
            : base(connectionString, "ChinookEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        public ChinookEntities(EntityConnection connection)
            : base(connection, "ChinookEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }

        private ObjectSet<Album> _Albums;

        public ObjectSet<Album> Albums
        {
            get
            {
                // The set is created on first access and then cached, so later reads on this
                // context return the same instance.
                if ((_Albums == null))
                {
                    _Albums = base.CreateObjectSet<Album>("Albums");
                }
                return _Albums;
            }
        }

        private ObjectSet<Artist> _Artists;

        public ObjectSet<Artist> Artists
        {
            get
            {
                if ((_Artists == null))
                {
                    _Artists = base.CreateObjectSet<Artist>("Artists");
                }
                return _Artists;
            }
        }

        public void AddToAlbums(Album album)
        {
            // Attaches the album to the Albums entity set in the Added state. It is written to the
            // database only on a later SaveChanges.
            base.AddObject("Albums", album);
        }

        public void AddToArtists(Artist artist)
        {
            base.AddObject("Artists", artist);
        }
    }
}
