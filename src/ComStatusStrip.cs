/*
 * Keeps a separate status snapshot for each MDI child window and shows whichever snapshot was last
 * copied onto the strip's labels. Each registered child gets a JobState, and each of its views
 * maps back to that child, so render events coming from a view update the right snapshot. The
 * begin/finish calls for execution and rendering edit a snapshot and usually copy it to the labels
 * at once. SwitchWindowTo repaints from the chosen child's snapshot. RegisterWindow must run
 * before any other call for that child or its views, because the lookups use the dictionary
 * indexer and throw KeyNotFoundException for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RenmeTo
{
	internal sealed class ComStatusStrip : StatusStrip, IMStatus
	{
		public static string _deftime;
		private ToolStripStatusLabel gui;
		private ToolStripStatusLabel exec;
		private ToolStripStatusLabel guiTime;
		private ToolStripStatusLabel execTime;
		private ToolStripStatusLabel cancel;
		private ToolStripStatusLabel message;
		private ToolStripStatusLabel count;
		private ToolStripProgressBar guiBar;
		private ToolStripProgressBar execBar;

		/// <summary>
		/// One snapshot per child window; the labels only reflect the snapshot copied most
		/// recently.
		/// </summary>
		private Dictionary<IMMdiChild, JobState> _infos;
		/// <summary>
		/// Reverse map from view to its owning child, filled from mdi.Views at registration time
		/// only.
		/// </summary>
		private Dictionary<IMView, IMMdiChild> _views;

		public ComStatusStrip()
		{
			_infos = new Dictionary<IMMdiChild, JobState>();
			_views = new Dictionary<IMView, IMMdiChild>();

			BuildGui();
		}

		private void BuildGui()
		{
			RenderMode = ToolStripRenderMode.Professional;

			cancel = new ToolStripStatusLabel("Cancel");
			cancel.IsLink = true;
			cancel.Visible = false;
			message = new ToolStripStatusLabel("");
			message.Spring = true; // expand as needed
			message.TextAlign = ContentAlignment.MiddleLeft;
			count = new ToolStripStatusLabel();
			exec = new ToolStripStatusLabel("Execute");
			exec.BorderSides = ToolStripStatusLabelBorderSides.Right;
			execTime = new ToolStripStatusLabel("00:00:00.000");
			execBar = new ToolStripProgressBar();
			execBar.Style = ProgressBarStyle.Continuous;
			execBar.AutoSize = false;
			execBar.Visible = false;
			gui = new ToolStripStatusLabel("Build");
			gui.BorderSides = ToolStripStatusLabelBorderSides.Left;
			guiTime = new ToolStripStatusLabel("00:00:00.000");
			guiBar = new ToolStripProgressBar();
			guiBar.Width = guiTime.Width;
			guiBar.Style = ProgressBarStyle.Continuous;
			guiBar.AutoSize = false;
			guiBar.Visible = false;

			// Inserting the controls left to right
			this.Items.AddRange(new ToolStripItem[] {
				this.cancel,
				this.message,
				this.count,
				this.exec,
				this.execTime, this.execBar,
				this.gui,
				this.guiTime, this.guiBar
			});

			// Each bar is made 4 pixels narrower than its time label, because CopyTo shows either
			// the bar or the label in that slot.
			guiBar.Width = guiTime.Width - 4;
			execBar.Width = execTime.Width - 4;
		}

		public void RegisterWindow(IMMdiChild mdi)
		{
			JobState state = new JobState();
			// Registering the same child again replaces its snapshot with a fresh default one.
			_infos[mdi] = state;
			foreach (IMView view in mdi.Views)
				_views[view] = mdi;
			// A new window's default state ("Ready...", zero times) is shown immediately.
			state.CopyTo(this);
		}

		public void ReleaseWindow(IMMdiChild mdi)
		{
			foreach (IMView view in mdi.Views)
				_views.Remove(view);
			// Removing a window leaves the labels showing whatever was last copied.
			_infos.Remove(mdi);
		}

		public void BeginExecution(IMMdiChild mdi)
		{
			JobState state = _infos[mdi];
			// A fresh timer replaces the previous one, so each run is timed from its own start.
			state.Execution = new MTimer().Start();
			state.Message = "Executing...";
			state.ExecBar_Visible = true;
			state.CopyTo(this);
		}

		public void FinishExecution(IMMdiChild mdi, int numDocs)
		{
			FinishExecution(mdi, numDocs, false);
		}

		/// <summary>
		/// When updateGui is false, only the snapshot changes and the labels keep showing
		/// "Executing..." until a later CopyTo; the two-argument overload always takes this path.
		/// </summary>
		public void FinishExecution(IMMdiChild mdi, int numDocs, bool updateGui)
		{
			JobState state = _infos[mdi];
			TimeSpan time = state.Execution.Stop();
			state.Message = "Ready...";
			state.ExecBar_Visible = false;
			state.ExecText = MTimer.TimeString(state.Execution.Time);
			// For example, 3 gives "3 document(s)", and 0 leaves the count label blank.
			state.Documents = (numDocs != 0) ? numDocs + " document(s)" : "";
			if (updateGui)
				state.CopyTo(this);
		}

		public void BeginRenderView(IMView view)
		{
			IMMdiChild mdi = _views[view];
			JobState state = _infos[mdi];
			state.Message = "Rendering...";
			state.GuiBar_Visible = true;
			state.CopyTo(this);
		}

		/// <summary>
		/// The displayed render time comes from the caller's loadTime, not from a timer kept here.
		/// </summary>
		public void FinishRenderView(IMView view, TimeSpan loadTime)
		{
			IMMdiChild mdi = _views[view];
			JobState state = _infos[mdi];
			state.Message = "Ready...";
			state.GuiBar_Visible = false;
			state.GuiText = MTimer.TimeString(loadTime);
			state.CopyTo(this);
		}

		public void SwitchWindowTo(IMMdiChild mdi)
		{
			JobState state = _infos[mdi];
			state.CopyTo(this);
		}

		public string Status
		{
			get { return message.Text; }
			// Writes the label directly without touching any JobState, so the next CopyTo
			// overwrites this text.
			set { message.Text = value; Refresh();/*force*/ }
		}

		private sealed class JobState
		{
			private bool _execProgress_show;
			private bool _guiProgress_show;
			private string _message;
			private string _documents;
			private string _guiText;
			private string _execText;
			private MTimer _execution;

			public JobState()
			{
				_execProgress_show = false;
				_guiProgress_show = false;
				Message = "Ready...";
				Documents = "";
				GuiBar_Visible = false;
				ExecBar_Visible = false;
				ExecText = GuiText = MTimer.TimeString(TimeSpan.FromDays(0));
				Execution = new MTimer();
			}
			public bool ExecBar_Visible { get { return _execProgress_show; } set { _execProgress_show = value; } }
			/// <summary>
			/// Shares the backing flag with ExecBar_Visible, inverted, so setting this to true
			/// hides the bar.
			/// </summary>
			public bool ExecTime_Visible { get { return !_execProgress_show; } set { _execProgress_show = !value; } }
			public bool GuiBar_Visible { get { return _guiProgress_show; } set { _guiProgress_show = value; } }
			public bool GuiTime_Visible { get { return !_guiProgress_show; } set { _guiProgress_show = !value; } }
			
			public string Message{get{ return _message; }set { _message = value; }}
			public string Documents { get { return _documents; } set { _documents = value; } }
			public string GuiText { get { return _guiText; } set { _guiText = value; } }
			public string ExecText { get { return _execText; } set { _execText = value; } }
			public MTimer Execution { get { return _execution; } set { _execution = value; } }

			public void CopyTo(ComStatusStrip to)
			{
				// Suspending layout batches all label changes into one layout pass, and Refresh
				// repaints straight away.
				to.SuspendLayout();
				to.message.Text = Message;
				to.count.Text = Documents;
				to.execBar.Visible = ExecBar_Visible;
				to.execTime.Visible = !ExecBar_Visible;
				to.execTime.Text = ExecText;
				to.guiBar.Visible = GuiBar_Visible;
				to.guiTime.Visible = !GuiBar_Visible;
				to.guiTime.Text = GuiText;
				to.ResumeLayout();
				to.Refresh();
			}
		}
	}
}
