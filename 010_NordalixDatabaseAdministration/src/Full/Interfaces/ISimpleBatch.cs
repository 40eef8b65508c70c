using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full.Interfaces
{
    /// <summary>
    /// A batch of changes that is sent in one go.
    /// </summary>
    public interface ISimpleBatch
    {
        bool IsExecuted { get; }

        bool RefreshIsRequired { get; }

        void Execute();

        XElement Xml { get; }
    }
}
