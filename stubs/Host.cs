// Stands in for the Silverlight browser plug-in: starts the application that the page at the
// given address serves, prints its root visual, runs the work queued on its dispatcher, then ends it.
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
            Application application = Start(new Uri(args[0]));
            UserControl page = (UserControl)application.RootVisual;
            Console.WriteLine("RootVisual: " + page.GetType() + ", Content: " + page.Content.GetType() + " " + page.Content.Name);
            Run();
            application.End();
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
