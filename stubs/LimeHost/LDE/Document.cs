// Stand-in for the host's document objects (LDE.Document, DocumentStateEnum, CheckInEnum): a
// document is a file the host has checked out for editing; checking it in reads the file back.
using System;
using System.IO;

namespace LDE
{
	[Flags]
	public enum DocumentStateEnum
	{
		lkDocumentStateNone = 0,
		lkDocumentStateCheckedOut = 1,
		lkDocumentStateReadOnly = 2,
		lkDocumentStateUnavailable = 4
	}

	public enum CheckInEnum
	{
		lkCheckInDefault = 0,
		lkCheckInAbandonChanges = 1
	}

	public class Document
	{
		public Document(Database database, string fileName, DocumentStateEnum state)
		{
			Database = database;
			FileName = fileName;
			State = state;
		}

		public Database Database { get; }
		public string FileName { get; }
		public DocumentStateEnum State { get; private set; }

		/// <summary>The contents the document was checked in with (null until then).</summary>
		public byte[] Contents { get; private set; }

		/// <summary>Reads the edited file back (throws IOException while another program holds it).</summary>
		public void CheckIn(CheckInEnum Flags = CheckInEnum.lkCheckInDefault)
		{
			if (!State.HasFlag(DocumentStateEnum.lkDocumentStateCheckedOut))
				throw new InvalidOperationException("The document is not checked out: " + FileName);
			if (Flags != CheckInEnum.lkCheckInAbandonChanges)
			{
				using (var stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.None))
				{
					var bytes = new byte[stream.Length];
					stream.Read(bytes, 0, bytes.Length);
					Contents = bytes;
				}
			}
			State &= ~DocumentStateEnum.lkDocumentStateCheckedOut;
		}
	}
}
