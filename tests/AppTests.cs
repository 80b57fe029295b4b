/*
 * Starts the client application through the host and checks its start-up, the WebContext
 * registered as its one lifetime object, and a data load through a context built without an
 * address. The second test queues a throwing action on the dispatcher, runs the queue and checks
 * that the page receives the error as a printed script.
 */
extern alias client;

using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Stubs;
using Xunit;
using ChinookDomainContext = client::ChinookMusicStoreApp.Web.ChinookDomainContext;
using MainPage = client::ChinookMusicStoreApp.MainPage;
using WebContext = client::ChinookMusicStoreApp.WebContext;

public class AppTests
{
    [Fact]
    public void StartsWithMainPageAndItsWebContextAndReachesTheServiceBesideThePage()
    {
        Application app = Host.Start(ServiceTests.Web);
        MainPage page = Assert.IsType<MainPage>(app.RootVisual);
        Assert.Equal("LayoutRoot", Assert.IsType<Grid>(page.Content).Name);
        Assert.Same(app.ApplicationLifetimeObjects.Cast<object>().Single(), WebContext.Current);
        // This context is built without an address, so the load succeeds only if the default
        // service address resolves beside the page given to Host.Start.
        ChinookDomainContext context = new ChinookDomainContext();
        Assert.NotEmpty(context.Load(context.GetArtistsQuery()));
    }

    [Fact]
    public void ReportsAnUnhandledErrorToThePage()
    {
        Host.Start(ServiceTests.Web);
        Deployment.Current.Dispatcher.BeginInvoke(() => { throw new InvalidOperationException("a \"quoted\"\r\nline"); });
        TextWriter console = Console.Out;
        // HtmlWindow.Eval prints the page's script to the console, so it is captured here; the
        // finally block restores the real writer even when Run throws.
        StringWriter page = new StringWriter();
        Console.SetOut(page);
        try
        {
            Host.Run();
        }
        finally
        {
            Console.SetOut(console);
        }
        // The message's double quotes become single quotes and its CR LF becomes the two
        // characters \n, so the text stays inside one JavaScript string literal.
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application a 'quoted'\\nline", page.ToString());
        Assert.EndsWith("\");" + Environment.NewLine, page.ToString());
    }
}
