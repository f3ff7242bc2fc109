namespace Cyvidor.Deadhand
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (DeadhandGame game = new DeadhandGame())
            {
                game.Run();
            }
        }
    }
#endif
}
