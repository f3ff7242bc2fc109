using System.Threading;

namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Команда фоновой операции
    /// </summary>
    public delegate void Command();

    /// <summary>
    /// Выполняет команду начала в фоновом потоке, затем команду завершения
    /// </summary>
    public class BackgroundHandler
    {
        private Command startCommand;
        private Command endCommand;

        public BackgroundHandler(Command startCommand, Command endCommand)
        {
            this.startCommand = startCommand;
            this.endCommand = endCommand;
        }

        public void ExecuteOperation()
        {
            Thread thread = new Thread(delegate()
            {
                startCommand();
                endCommand();
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
