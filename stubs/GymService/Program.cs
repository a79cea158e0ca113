// Stand-in for the gym's REST service and the gym directory: dotnet run -- --urls http://127.0.0.1:5080
namespace ElnoRa.GymService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = GymServer.Create(args);
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("Gym service stand-in on " + string.Join(", ", app.Urls)));
            app.Run();
        }
    }
}
