using Nordalix.Database.Administration.Core.Meta;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A binary system file, sent whole through the database component's UpdateFile.
    /// </summary>
    public class SystemFile
    {
        private readonly byte[] _data;

        internal SystemFile(int id, FileType fileType, byte[] data)
        {
            Id = id;
            FileType = fileType;
            _data = data;
        }

        public FileType FileType { get; private set; }

        public int Id { get; private set; }

        public byte[] GetData()
        {
            return _data;
        }
    }
}
