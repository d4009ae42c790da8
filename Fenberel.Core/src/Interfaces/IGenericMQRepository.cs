namespace Fenberel.Core.Interfaces
{
    /// <summary>
    /// Reads and writes messages of type T on an MQ queue or topic.
    /// </summary>
    public interface IGenericMQRepository<T>
    {
        T Obtener();

        void Colocar(T mensaje);
    }
}
