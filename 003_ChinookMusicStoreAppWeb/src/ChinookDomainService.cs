/*
 * Serves album and artist queries from the ChinookEntities context to clients, and applies
 * submitted album inserts, updates and deletes by setting each entity's state in that context.
 */
using System.Data;
using System.Linq;
using System.Web.DomainServices.Providers;
using System.Web.Ria;
using ChinookEDM;

namespace ChinookMusicStoreApp.Web
{
    // Implements application logic using the ChinookEntities context.
    [EnableClientAccess()]
    public class ChinookDomainService : LinqToEntitiesDomainService<ChinookEntities>
    {

        public IQueryable<Album> GetAlbumsByFirstLetter(string firstLetter)
        {

            // With "B", this returns albums whose titles start with "B", ordered by title.
            return this.ObjectContext.Albums.Where(album => album.Title.StartsWith(firstLetter)).OrderBy(album => album.Title);
        }

        public IQueryable<Artist> GetArtists()
        {
            return this.ObjectContext.Artists;
        }

        public void InsertAlbum(Album album)
        {
            // An album already marked Added is left alone; a tracked one in another state is
            // switched to Added, and a detached one is added to the Albums set.
            if ((album.EntityState != EntityState.Added))
            {
                if ((album.EntityState != EntityState.Detached))
                {
                    this.ObjectContext.ObjectStateManager.ChangeObjectState(album, EntityState.Added);
                }
                else
                {
                    this.ObjectContext.AddToAlbums(album);
                }
            }
        }

        public void UpdateAlbum(Album currentAlbum)
        {
            // Only a detached album is attached, as modified against its original values from the
            // change set.
            if ((currentAlbum.EntityState == EntityState.Detached))
            {
                this.ObjectContext.AttachAsModified(currentAlbum, this.ChangeSet.GetOriginal(currentAlbum));
            }
        }

        public void DeleteAlbum(Album album)
        {
            // DeleteObject needs a tracked entity, so a detached album is attached first.
            if ((album.EntityState == EntityState.Detached))
            {
                this.ObjectContext.Attach(album);
            }
            this.ObjectContext.DeleteObject(album);
        }
    }
}
