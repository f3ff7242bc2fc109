namespace Cyvidor.Elvalin.Core
{
    /// <summary>
    /// Базовый интерфейс компонентов сцены
    /// </summary>
    public interface IComponentBase
    {
    }
}
