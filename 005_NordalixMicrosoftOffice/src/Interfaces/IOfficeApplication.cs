using System;

namespace Nordalix.MicrosoftOffice.Interfaces
{
	interface IOfficeApplication : IDisposable
	{
		/// <summary>
		/// onClose may stay null when no close notification is needed.
		/// </summary>
		void OpenDocument(string fileName, bool readOnly, System.Action onClose = null);

		void PrintDocument(string fileName);

		bool CanOpenExtension(string extension);

		void DoReplacement(string fileName, Func<string, string> replacer);

		/// <summary>
		/// Gets the number of open documents of this type.
		/// </summary>
		int OpenCount
		{
			get;
		}

		/// <summary>
		/// Changes are saved unless saveChanges is false.
		/// </summary>
		void CloseAllOpenDocuments(bool saveChanges = true);
	}
}
