// Stands in for the Silverlight browser plug-in: starts the application that the page at the
// given address serves, prints its root visual, and runs the work queued on its dispatcher.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;

    public static class Host
    {
        public static void Main(string[] args)
        {
            UserControl page = (UserControl)Start(new Uri(args[0])).RootVisual;
            Console.WriteLine("RootVisual: " + page.GetType() + ", Content: " + page.Content.GetType() + " " + page.Content.Name);
            Run();
        }

        public static Application Start(Uri pageUri)
        {
            HtmlPage.DocumentUri = pageUri;
            Application application = (Application)Activator.CreateInstance(Type.GetType("ChinookMusicStoreApp.App, ChinookMusicStoreApp", true));
            application.Start();
            return application;
        }

        // An exception from the queued work goes to the application; one that it leaves unhandled ends the run.
        public static void Run()
        {
            Queue<Action> queue = Deployment.Current.Dispatcher.Queue;
            while (queue.Count > 0)
            {
                try
                {
                    queue.Dequeue()();
                }
                catch (Exception e) when (Application.Current.Report(e))
                {
                }
            }
        }
    }
}
