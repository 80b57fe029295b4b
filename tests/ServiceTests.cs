/*
 * Drives the client domain context against the running web service. It loads artists and the
 * albums for one first letter, then adds, edits and removes an album. It also checks that a
 * failing insert becomes an InvalidOperationException and stores nothing, and it tests the client
 * entities' own rules. After each submit, stored state is read through a new context, so the check
 * reaches the service rather than the entities the first context already holds.
 */
extern alias client;

using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Xunit;
using Album = client::ChinookEDM.Album;
using Artist = client::ChinookEDM.Artist;
using ChinookDomainContext = client::ChinookMusicStoreApp.Web.ChinookDomainContext;

public class ServiceTests
{
    // The web application as the README's test command starts it.
    public static readonly Uri Web = new Uri(Environment.GetEnvironmentVariable("CHINOOK_WEB") ?? "http://127.0.0.1:8080/");

    private static ChinookDomainContext NewContext()
    {
        // The relative service name is resolved against Web, so the service is reached under the
        // root address of the web application.
        return new ChinookDomainContext(new Uri(Web, "ChinookMusicStoreApp-Web-ChinookDomainService.svc"));
    }

    private static Album Load(ChinookDomainContext context, string firstLetter, int albumId)
    {
        // SingleOrDefault gives null when the album is absent, and the deletion and failure checks
        // rely on that.
        return context.Load(context.GetAlbumsByFirstLetterQuery(firstLetter)).SingleOrDefault(a => a.AlbumId == albumId);
    }

    [Fact]
    public void LoadsArtistsAndTheAlbumsOfAFirstLetterInTitleOrder()
    {
        ChinookDomainContext context = NewContext();
        Assert.Contains(context.Load(context.GetArtistsQuery()), a => a.Name == "Aerosmith");
        Assert.Equal(new[] { "Balls to the Wall", "Big Ones" }, context.Load(context.GetAlbumsByFirstLetterQuery("B")).Select(a => a.Title));
        // The count is two because the artists went into their own set, and the letter B query
        // returned only these two albums.
        Assert.Equal(2, context.Albums.Count());
    }

    [Fact]
    public void StoresAnAddedAnEditedAndARemovedAlbum()
    {
        ChinookDomainContext context = NewContext();
        context.Albums.Add(new Album { AlbumId = 910, Title = "Permanent Vacation", ArtistId = 3 });
        context.SubmitChanges();
        context = NewContext();
        Album album = Load(context, "P", 910);
        Assert.Equal(3, album.ArtistId);
        album.Title = "Pump";
        context.SubmitChanges();
        Assert.Equal("Pump", Load(NewContext(), "P", 910).Title);
        context.Albums.Remove(album);
        context.SubmitChanges();
        Assert.Null(Load(NewContext(), "P", 910));
    }

    [Fact]
    public void AFailingChangeComesBackAsAnErrorAndStoresNothing()
    {
        ChinookDomainContext context = NewContext();
        context.Albums.Add(new Album { AlbumId = 911, Title = "Nobody's", ArtistId = 999 });
        // Artist 999 does not exist, so the database's foreign key refuses the insert and the
        // fault message carries the constraint's name.
        Assert.Contains("Album_ArtistId_fkey", Assert.Throws<InvalidOperationException>(() => context.SubmitChanges()).Message);
        Assert.Null(Load(NewContext(), "N", 911));
    }

    [Fact]
    public void ClientEntitiesKeepTheirRules()
    {
        Assert.Throws<NotSupportedException>(() => NewContext().Artists.Add(new Artist { ArtistId = 9 }));
        Album album = new Album();
        // The length rule is checked when the property is set, so an over-long title throws before
        // the album joins any set.
        Assert.Throws<ValidationException>(() => album.Title = new string('x', 161));
        Artist artist = new Artist { ArtistId = 4 };
        // Setting Artist copies its key into ArtistId and adds the album to the artist's Albums;
        // setting it back to null takes the album out again.
        album.Artist = artist;
        Assert.Equal(4, album.ArtistId);
        Assert.Same(album, artist.Albums.Single());
        album.Artist = null;
        Assert.Empty(artist.Albums);
    }
}
