/*
 * Runs the Entity Framework model against one shared database. The first test reads both sets and
 * follows the artist-album association lazily. The second inserts an album, reads it back through
 * a fresh context and then deletes it. The third checks that creating an album with a null title
 * throws.
 */
using System;
using System.Data;
using System.Linq;
using ChinookEDM;
using Xunit;

// The tests share one database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModelTests
{
    [Fact]
    public void ReadsBothSetsAndLazyLoadsTheAssociation()
    {
        using (ChinookEntities context = new ChinookEntities())
        {
            Assert.Contains(context.Artists.ToList(), a => a.Name == "AC/DC");
            Album album = context.Albums.ToList().First(a => a.Title == "Let There Be Rock");
            Assert.Equal("AC/DC", album.Artist.Name);
            Assert.Equal(new[] { "For Those About To Rock We Salute You", "Let There Be Rock" }, album.Artist.Albums.Select(a => a.Title).OrderBy(t => t));
        }
    }

    [Fact]
    public void StoresAnAddedAlbumThatANewContextReadsBack()
    {
        using (ChinookEntities context = new ChinookEntities())
        {
            // Album 900 belongs to artist 1, which the test below expects to be AC/DC; deleting it
            // at the end lets a rerun insert the same key again.
            context.AddToAlbums(Album.CreateAlbum(900, "Powerage", 1));
            context.SaveChanges();
        }
        using (ChinookEntities context = new ChinookEntities())
        {
            Album album = context.Albums.Where(a => a.AlbumId == 900).ToList().Single();
            Assert.Equal("Powerage", album.Title);
            Assert.Equal("AC/DC", album.Artist.Name);
            context.DeleteObject(album);
            context.SaveChanges();
            // The query has no ToList, so Assert.Empty enumerates it and sends a fresh query to
            // the database after the delete.
            Assert.Empty(context.Albums.Where(a => a.AlbumId == 900));
        }
    }

    [Fact]
    public void RefusesANullTitle()
    {
        Assert.Throws<ConstraintException>(() => Album.CreateAlbum(901, null, 1));
    }
}
