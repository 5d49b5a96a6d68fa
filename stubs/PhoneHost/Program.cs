// The stand-in phone as a console program: starts the app, then reads one command a line from
// standard input (typed or piped) and prints what the phone shows.
namespace PhoneHost;

static class Program
{
    static int Main()
    {
        var mark = Environment.GetEnvironmentVariable("PHONEHOST_MARK");
        using var phone = Phone.Start(output: Console.Out);
        if (mark != null) Console.WriteLine(mark);
        string line;
        while (!phone.Quit && (line = Console.ReadLine()) != null)
        {
            phone.Run(line);
            if (mark != null) Console.WriteLine(mark);
        }
        return 0;
    }
}
