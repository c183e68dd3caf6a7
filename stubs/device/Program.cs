// Stands in for the phone: starts the app at its MainLauncher activity on the Android stand-in,
// then does what the user does, one command a line, and prints the screen after each.
using Android.App;

const string Help = "commands: tap ID [N], hold ID [N], nav, back, camera FILE.pgm, allow, deny, pick FILE..., cancel, return, yes, no, screen, quit";

var device = Device.Start(typeof(Sydalin.Share.Droid.Activities.SplashActivity).Assembly, args.Length > 0 ? args[0] : null);
Console.WriteLine($"device folder: {device.Folder}");
Console.WriteLine(Help);
Console.Write(device.Screen());

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    int Index() => words.Length > 2 ? int.Parse(words[2]) : 0;
    try
    {
        switch (words[0])
        {
            case "tap": device.Tap(words[1], Index()); break;
            case "hold": device.Hold(words[1], Index()); break;
            case "nav": device.Navigate(); break;
            case "back": device.Back(); break;
            case "camera": device.ShowCameraFrame(words[1]); break;
            case "allow": device.AnswerPermission(true); break;
            case "deny": device.AnswerPermission(false); break;
            case "pick": device.Pick(words.Skip(1).ToArray()); break;
            case "cancel":
            case "return": device.AnswerOtherApp(Result.Canceled, null); break;
            case "yes": device.AnswerDialog(true); break;
            case "no": device.AnswerDialog(false); break;
            case "screen": break;
            case "quit": device.Stop(); return;
            default: Console.WriteLine(Help); continue;
        }
        // Let what the command set going (a connection, a transfer) reach the screen.
        Thread.Sleep(words[0] == "camera" ? 1500 : 300);
        device.WaitIdle();
    }
    catch (Exception e)
    {
        Console.WriteLine($"failed: {e.Message}{(e.InnerException != null ? ": " + e.InnerException.Message : "")}");
    }
    Console.Write(device.Screen());
}
