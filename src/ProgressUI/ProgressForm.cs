/*
 * Builds a window holding one progress bar, with its dock, position, size, caption, icon and flags
 * read from integer and string lookup tables by numeric key. The constructor calls
 * Bootstrap.Initialize before InitializeComponent, so that call has run before any lookup is made.
 * The rest declares enums and interfaces used elsewhere, such as collection-kind flags, command
 * names, run states and contracts for connections, editors, history and GridFS options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
namespace ProgressUI
{
	sealed class ProgressForm : Form
	{
		public ProgressForm()
		{
			// This runs before InitializeComponent, so it has finished before the first Literals
			// lookup.
			Bootstrap.Initialize();
			InitializeComponent();
		}

		/// <summary>
		/// Child components are released only when disposing is true. The base form is disposed in
		/// both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while the bar and form properties are set, then resumed. Every value
		/// comes from a lookup key, and TopMost and the ResumeLayout argument become true for any
		/// nonzero result.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(ProgressForm));
			this.progressBar1 = new ProgressBar();
			base.SuspendLayout();
			this.progressBar1.Dock = (DockStyle)Literals.IntLookup.Get(59735);
			this.progressBar1.Location = new Point(Literals.IntLookup.Get(59739), Literals.IntLookup.Get(59743));
			this.progressBar1.Name = Literals.StringLookup.Get(39587);
			this.progressBar1.Size = new Size(Literals.IntLookup.Get(59747), Literals.IntLookup.Get(59751));
			this.progressBar1.TabIndex = Literals.IntLookup.Get(59755);
			this.progressBar1.Value = Literals.IntLookup.Get(59759);
			base.AutoScaleBaseSize = new Size(Literals.IntLookup.Get(59763), Literals.IntLookup.Get(59767));
			base.ClientSize = new Size(Literals.IntLookup.Get(59771), Literals.IntLookup.Get(59775));
			base.Controls.Add(this.progressBar1);
			base.FormBorderStyle = (FormBorderStyle)Literals.IntLookup.Get(59779);
			base.Icon = (Icon)resources.GetObject(Literals.StringLookup.Get(1489));
			base.Name = Literals.StringLookup.Get(99165);
			base.StartPosition = (FormStartPosition)Literals.IntLookup.Get(59783);
			this.Text = Literals.StringLookup.Get(99188);
			base.TopMost = (Literals.IntLookup.Get(59787) != 0);
			base.ResumeLayout(Literals.IntLookup.Get(59791) != 0);
		}

		private Container components;

		/// <summary>
		/// This field is public, so code outside the form can read or set the bar's Value.
		/// </summary>
		public ProgressBar progressBar1;
	}
}
#region Delegates-and-Classes/Structs-and-Enums
namespace FileTypeAndIcon
{
    public struct EmbeddedIconInfo
    {
        public string FileName;
        public int IconIndex;
    }
}
enum TrialLimitKind {
    Trial_Days,
    Runtime_Minutes,
}
#endregion
namespace RenmeTo {
    internal enum ActionMode {
        Ready,
        Executing,
        Paused,
        Done
    }
    /// <summary>
    /// The values are combined bitwise. System is 60, which is 4+8+16+32, the four Sys flags. All
    /// is 63, which is 1+2+60. A test like (kind &amp; System) != 0 matches any system collection.
    /// </summary>
    [Flags]
    public enum CollectionType {
        NA = 0,
        User = 1,
        GridFS = 2,
        SysUsers = 4,
        SysJavaScript = 8,
        SysProfile = 16,
        SysIndex = 32,
        System = 60,
        All = 63
    }
    public enum Commands
    {
        Server_Overview, Server_Monitoring, Server_Disconnect, Server_Console,
        DB_Overview, DB_Users, DB_Drop,
        Collection_View, Collection_Find, Collection_Find2, Collection_Group, Collection_MapReduce, Collection_Update, Collection_Remove, Collection_Drop, Collection_Aggregate,
        JavaScript_Edit, JavaScript_Drop,
        Grid_ViewNS,
        SchemaDesigner
    }
    public enum ConnectWaitFor { All, AnySlaveOk, Primary }
    public enum DBServer {
        Mongo, MySql, Postgre, NPostgre, SqlServer, Redis
    }
    public enum DatabaseItem {
        Server, Database, Table, Field, ForeignKey
    }
    public enum DbCommand { Any, Insert_Any, Find_Any }
    public enum Duration { Small, Long, XtraLong }
    public enum Edition {
        Free, Standard, Professional, Enterprise, Unlicensed
    }
    public interface ITreeItemActions : IMState {
        void AddChildNode();
        void DeleteNode();
        void MoveUp();
        void MoveDown();
        string Title { 
			get;
			set;
		}
        bool ShowComments { 
			get;
			set; 
		}
		void Rename();
    }
	public enum GridFileAction
	{
		Rename,
		Skip,
		Quit,
		Overwrite
	}
	/// <summary>
	/// IMConnected is inherited both directly and through IMDatabase, but implementers still expose
	/// a single Connection property.
	/// </summary>
	public interface IMCollection : IMConnected, IMDatabase { string Collection { get; set; } }
    public interface IMConnected { MConnection Connection { get; set; } }
	public interface IMDatabase : IMConnected
	{
		string Database { get; set; }
	}
    interface IMEditor {
        bool LineNumbers { get; set; }
        bool HighlightBraces { get; set; }
        bool HighlightSyntax { get; set; }
        System.Drawing.Font CodeFont { get; set; }
        string Text { get; set; }
        event EventHandler CodeChanged;
    }
	public interface IMError
	{
		Exception Error { get; set; }

		void HideError();
	}
	public interface IMExplorer
	{
		/// <summary>
		/// The nodes passed to these members are MTreeNode values, and RaiseCommand takes one of
		/// the Commands values with an argument array.
		/// </summary>
		void DoubleClickMe(MTreeNode node);
		MTreeNode SearchNode(MConnection conn);
		MTreeNode SearchNode(MTreeNode parent, MongoTreeItem item, string text);
		void RaiseCommand(MTreeNode node, Commands cmd, Object[] args);
	}
	public interface IMExternalEdit
	{
		event MKeyValue.KeyValueHandler RequestSaveValue;

		Exception EditError { get; set; }
	}
	public interface IMGlobal
	{
		IMHistorical History { get; set; }

		IMStatus Status { get; set; }

		IMExplorer Explorer { get; set; }

		IMParent Parent { get; set; }
	}
	public interface IMGridFSOptions
	{
		GridFileAction FileExistsAction { get; }

		bool UseFilename { get; }

		bool ProcessSubFolders { get; }

		string FolderSeparator { get; }

		string BaseFolder { get; }
	}
	public interface IMHistorical
	{
		void AddUnitCommand(string command);

		void CommandBegin();

		void AddCommand(string cmd);

		void CommandEnd();
	}
	public interface IMLazy
	{
		bool ActLazy { get; set; }

		bool WokenUp { get; set; }

		void WakeUpNow();

		void Work_Initialize();

		void Work_Begin();

		void DoWork();

		void Work_Finish();
	}
}
