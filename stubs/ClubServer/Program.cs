// Stand-in for the club's back-end server (which can't be had): starts the web host and maps each area's endpoints.
namespace ClubServer;

public static class Program
{
    public const string DefaultUrl = "http://127.0.0.1:5080";

    public static void Main(string[] args)
    {
        var url = Environment.GetEnvironmentVariable("CLUBAPP_HOST");
        Start(string.IsNullOrEmpty(url) ? DefaultUrl : url).WaitForShutdown();
    }

    /// <summary>Builds the server on url with the data of seedPath (default: seed.json beside the program).</summary>
    public static WebApplication CreateApp(string url, string seedPath = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        // Property names go out as the app's models spell them.
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        builder.Services.AddSingleton(ClubData.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));
        builder.Services.AddSingleton<SignIn>();
        builder.Services.AddSingleton<Golf>();
        builder.Services.AddSingleton<Food>();
        builder.Services.AddSingleton<Home>().AddSingleton<Club>().AddSingleton<Accounts>();
        builder.Services.AddSingleton<Sports>().AddSingleton<Rooms>().AddSingleton<Tables>();
        builder.Services.AddSingleton<Payment>();

        var app = builder.Build();
        SignIn.Map(app);
        Golf.Map(app);
        Food.Map(app);
        Home.Map(app); Club.Map(app); Accounts.Map(app);
        Sports.Map(app); Rooms.Map(app); Tables.Map(app);
        WebPages.Map(app);
        return app;
    }

    /// <summary>Builds and starts the server on url; the caller stops it (StopAsync / DisposeAsync).</summary>
    public static WebApplication Start(string url, string seedPath = null)
    {
        var app = CreateApp(url, seedPath);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }
}
