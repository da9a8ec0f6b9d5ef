// The host's part of Android and the phone's screen and touch (stand-in for an Android device, which
// can't be had here). It does what Android does at launch and no more: creates the app's [Application]
// class (003 BelvarixApplication), runs its OnCreate and starts the MainLauncher activity, which starts
// the others (stubs/Android, Android.App.ActivityThread). Then it is the screen: it prints the page on top
// and reads typed commands (Screen.cs; "help" lists them) while the app's main thread runs.
// Start the server replacement first, then the program:
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
//   dotnet run --project stubs/AndroidHost
// The app finds its server through its own setting (002 AppConfig.xml, Url). DRALAVIA_DEVICE_DIR: the
// device's storage (default: dralavia-device in the temp folder), where the app keeps its data.
// DRALAVIA_APPS: the other apps installed besides the phone's own, by the URI scheme they open (e.g. waze,erc).
// DRALAVIA_LOCALE: the phone's locale (default fr-FR).
using System;
using System.Text;
using System.Threading.Tasks;

namespace dralaVia.AndroidHost
{
    static class Program
    {
        static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            var screen = Screen.Launch(typeof(dralaVia.Mobile.Droid.MainActivity).Assembly);
            Console.WriteLine("(help: the commands)");
            string shown = null;
            Task<string> line = null;
            var errors = 0;
            while (!screen.Closed)
            {
                line ??= Task.Run(Console.ReadLine);
                screen.Pump(() => line.IsCompleted, TimeSpan.FromMilliseconds(500));
                // The screen shows an app error in a line; the whole of it goes to stderr.
                for (; errors < screen.Errors.Count; errors++)
                    Console.Error.WriteLine(screen.Errors[errors]);
                var text = screen.Render();
                if (text != shown)
                {
                    Console.Write(text + "> ");
                    shown = text;
                }
                if (!line.IsCompleted)
                    continue;
                var command = line.Result;
                line = null;
                shown = null;
                if (command == null)
                    break;
                if (command.Trim() == "help")
                {
                    Console.WriteLine(Screen.Help);
                    continue;
                }
                try
                {
                    screen.Do(command);
                }
                catch (ScreenException e)
                {
                    Console.WriteLine("? " + e.Message);
                }
            }
        }
    }
}
