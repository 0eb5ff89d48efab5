// Stand-in for the Android host: it does only the host's part of starting the game, which is to
// create the launcher activity and call its OnCreate.
namespace Host
{
    static class Program
    {
        static void Main()
        {
            new Toy_Blast.Activity1().PerformCreate(null);
        }
    }
}
