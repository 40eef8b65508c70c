// Stand-in for the host application object (Lime.Application / Lime.IApplication) that the host
// hands to its add-ins, with the hooks add-ins plug into (IDialer, PropertyPages, IPropPage and the
// BeforeConfigure event of the options dialog). It opens the XML database file given to the
// constructor. Message boxes and splash messages are written to standard output; a host driver can
// answer message boxes through MessageBoxHandler.
using System;
using System.Collections.Generic;
using System.Linq;
using LDE;

namespace Lime
{
	public enum DialogResultEnum
	{
		lkDialogOK = 1,
		lkDialogCancel = 2
	}

	public interface IApplication
	{
		int MessageBox(string Text, int Type = 0, object Caption = null, object Default = null, object Icon = null, object HelpFile = null, object HelpContext = null);
	}

	/// <summary>A dialer the host calls to place a phone call.</summary>
	public interface IDialer
	{
		void Dial(string number);
	}

	/// <summary>A tab of the host's options dialog.</summary>
	public interface IPropPage
	{
		string Caption { get; }
		string Description { get; }
		bool Dirty { get; }
		object Icon { get; }
		void Activate();
		void Apply();
		void Cancel();
		void Deactivate();
	}

	/// <summary>The tabs of the host's options dialog.</summary>
	public class PropertyPages : System.Collections.IEnumerable
	{
		readonly List<object> m_pPages = new List<object>();

		public void Add(object Page) => m_pPages.Add(Page);
		public int Count => m_pPages.Count;
		public object Item(int Index) => m_pPages[Index - 1];
		public System.Collections.IEnumerator GetEnumerator() => m_pPages.GetEnumerator();
	}

	/// <summary>The host's add-in object, handed to OnConnection as AddInInst; the add-in hands itself back through Object.</summary>
	public class AddIn
	{
		public object Object { get; set; }
	}

	public delegate void ApplicationEvents_BeforeConfigureEventHandler(PropertyPages Pages, ref bool Cancel);

	public class Application : IApplication, IApplicationEvents_Event
	{
		int m_nMousePointer;

		public Application(string databaseFile)
		{
			Database = new Database(this, databaseFile);
			Explorers = new Explorers();
			foreach (var c in Database.ClassList)
				Explorers.Add(new Explorer(c));
			ActiveExplorer = Explorers.Count > 0 ? Explorers.Item(1) : null;
			ActiveUser = Database.UserList.FirstOrDefault();
		}

		public event IApplicationEvents_AfterActiveInspectorChangedEventHandler AfterActiveInspectorChanged;

		/// <summary>Raised when the options dialog opens; add-ins add their tabs to the pages.</summary>
		public event ApplicationEvents_BeforeConfigureEventHandler BeforeConfigure;

		/// <summary>Answers message boxes (text, type) in place of a user; unset, IDOK or IDYES is answered.</summary>
		public Func<string, int, int> MessageBoxHandler { get; set; }

		public List<string> Messages { get; } = new List<string>();

		public Explorer ActiveExplorer { get; set; }
		public Inspector ActiveInspector { get; private set; }
		public User ActiveUser { get; set; }
		public Classes Classes => Database.Classes;
		public Database Database { get; }
		public Explorers Explorers { get; }
		public Log Log => Database.Log;
		public Users Users => Database.Users;
		public string Locale => Database.Locale;

		/// <summary>The host's user settings (groups read with Item(name)).</summary>
		public Settings Settings => new Settings(Database.Store, "User");

		/// <summary>The host's logger factory (Nordalix.Logger.ILoggerFactory).</summary>
		public object LoggerFactory { get; } = new Nordalix.Logger.LoggerFactoryClass();

		public int MousePointer
		{
			get { return m_nMousePointer; }
			set { m_nMousePointer = value; }
		}

		public object CreateObject(string progId)
		{
			switch (progId)
			{
				case "LDE.Filter": return new Filter(Database);
				case "LDE.View": return new View();
				case "LDE.Pool": return new Pool();
				case "LDE.Query": return new Query();
				case "LDE.Script": return new Script();
				case "LDE.ReportContext": return new ReportContext();
				case "LDE.File": return new File();
				case "LDE.FileOpenAttributes": return new FileOpenAttributes();
				case "Lime.Dialog": return new Dialog();
				case "Lime.Attachments": return new Attachments();
				default: throw new ArgumentException("The host cannot create " + progId);
			}
		}

		public object GetSetting(string Section, string Key, object Default = null) => Database.Store.Read("Application\\" + Section, Key, Default);

		public void SaveSetting(string Section, string Key, object Value) => Database.Store.Write("Application\\" + Section, Key, Value);

		public int MessageBox(string Text, int Type = 0, object Caption = null, object Default = null, object Icon = null, object HelpFile = null, object HelpContext = null)
		{
			lock (Messages)
				Messages.Add(Text);
			Console.WriteLine("[Lime message] " + Text);
			if (MessageBoxHandler != null)
				return MessageBoxHandler(Text, Type);
			// MB_YESNOCANCEL (3) and MB_YESNO (4) are answered IDYES (6), the rest IDOK (1).
			int buttons = Type & 0xF;
			return buttons == 3 || buttons == 4 ? 6 : 1;
		}

		public void SendMail(object To, string Subject, string Body, Attachments Attachments, MailerFlagsEnum Flags = MailerFlagsEnum.lkMailerFlagUnspecified, object Extra = null)
		{
			var files = Attachments == null ? "" : string.Join(", ", Attachments.Cast<Attachment>().Select(a => a.FileName));
			var mail = string.Format("To: {0}; Subject: {1}; Attachments: {2}", To, Subject, files);
			Console.WriteLine("[Lime mail] " + mail);
		}

		public void SplashMessage(string Text)
		{
			Console.WriteLine("[Lime splash] " + Text);
		}

		/// <summary>Opens the options dialog: raises BeforeConfigure and gives back the pages the add-ins added.</summary>
		public PropertyPages Configure()
		{
			var pages = new PropertyPages();
			bool cancel = false;
			BeforeConfigure?.Invoke(pages, ref cancel);
			return pages;
		}
	}
}
