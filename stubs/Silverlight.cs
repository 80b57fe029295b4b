// Stands in for the Silverlight runtime that the browser plug-in brings: only the members that
// App and MainPage use, and what the host needs to start the application and run its dispatcher.
namespace System.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Threading;

    public interface IApplicationService
    {
        void StartService();
    }

    public class UIElement
    {
        public string Name { get; set; }
    }

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public sealed class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            this.ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; private set; }

        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            this.ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;

        public event EventHandler Exit;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // As the plug-in does: the lifetime objects start, then Startup is raised.
        internal void Start()
        {
            foreach (IApplicationService service in this.ApplicationLifetimeObjects.OfType<IApplicationService>())
            {
                service.StartService();
            }
            this.Startup?.Invoke(this, new StartupEventArgs());
        }

        // As the plug-in does when the page goes away.
        internal void End()
        {
            this.Exit?.Invoke(this, EventArgs.Empty);
        }

        internal bool Report(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(exception);
            this.UnhandledException?.Invoke(this, e);
            return e.Handled;
        }
    }

    public sealed class Deployment
    {
        public static readonly Deployment Current = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}

namespace System.Windows.Threading
{
    using System.Collections.Generic;

    public sealed class Dispatcher
    {
        internal readonly Queue<Action> Queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            this.Queue.Enqueue(a);
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : UIElement
    {
        public UIElement Content { get; set; }
    }

    public class Grid : UIElement
    {
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        // The address of the page that loaded the application; the host gives it.
        public static Uri DocumentUri { get; internal set; }

        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        // Prints the script that the page would run.
        public object Eval(string code)
        {
            Console.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    // MainPage imports this namespace and uses nothing from it.
    internal static class Namespace
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal static class Namespace
    {
    }
}
