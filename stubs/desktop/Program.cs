// Stands in for the desktop program, which is not in this repo: listens for the phone, shows the
// pairing text as a QR frame, and takes commands on standard input.
using System.Net;
using Sydalin.Share.Desktop;

if (args.Length < 2)
{
    Console.WriteLine("usage: PORT FOLDER [ADDRESS]");
    return 1;
}

var port = int.Parse(args[0]);
var folder = Path.GetFullPath(args[1]);
var address = args.Length > 2 ? IPAddress.Parse(args[2]) : IPAddress.Loopback;
Directory.CreateDirectory(folder);

var pairing = $"{address}:{port}";
var frame = Path.Combine(folder, "pairing.pgm");
QrFrame.Write(pairing, frame);

var desktop = new Desktop(address, port, folder);
desktop.ListenForever();
Console.WriteLine($"pairing: {pairing} (QR frame: {frame})");
Console.WriteLine("commands: send FILE..., mirror FILE, stop, quit");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "quit")
    {
        break;
    }
    if (!desktop.IsConnected)
    {
        Console.WriteLine("not connected");
        continue;
    }
    try
    {
        switch (words[0])
        {
            case "send" when words.Length > 1:
                desktop.Send(words.Skip(1).ToArray()).Wait();
                break;
            case "mirror" when words.Length == 2:
                desktop.Mirror(words[1]).Wait();
                break;
            case "stop":
                desktop.StopMirror().Wait();
                break;
            default:
                Console.WriteLine("commands: send FILE..., mirror FILE, stop, quit");
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"failed: {e.GetBaseException().Message}");
    }
}
return 0;
