using System.Runtime.Serialization;

namespace garvito.ngp.Common.Backup
{
    /// <summary>
    /// Обработчик конфига
    /// </summary>
    public interface IConfigProcessor
    {
        /// <summary>
        /// Выполнить работу
        /// </summary>
        /// <returns>Сообщение о результате</returns>
        string DoWork();
    }

    /// <summary>Saves a backup (see BackupParameters).</summary>
    public interface IBackupProcessor : IConfigProcessor
    {
    }

    /// <summary>Restores a backup (see RestoreParameters).</summary>
    public interface IRestoreProcessor : IConfigProcessor
    {
    }

    /// <summary>Writes a configuration to its store and reads it back.</summary>
    public interface IConfigSerializer
    {
        void Serialize(ISerializable config);

        T Deserialize<T>() where T : ISerializable;
    }

    /// <summary>An operation on the ticket store at Path, run on behalf of Node.</summary>
    public abstract class TicketParameters
    {
        public string Path { get; set; }
        public string Node { get; set; }
    }

    /// <summary>Removes the stale tickets of the store.</summary>
    public class CleanupTicketParameters : TicketParameters
    {
    }

    /// <summary>Adds the ticket of Node in Domain, reached at Endpoints.</summary>
    public class AddTicketParameters : TicketParameters
    {
        public string Domain { get; set; }
        public string Endpoints { get; set; }
    }

    /// <summary>Removes the ticket of Node.</summary>
    public class RemoveTicketParameters : TicketParameters
    {
    }

    /// <summary>Lists the tickets of the store.</summary>
    public class ListTicketParameters : TicketParameters
    {
    }

    /// <summary>Runs one ticket operation offline; Output and Error hold what the tool wrote.</summary>
    public interface ITicketOfflineProcessor
    {
        string Error { get; }
        string Output { get; }

        bool Exec();
    }
}
