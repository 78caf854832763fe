// Replacement for the Krypton workspace (cells sized by star weights in nested split containers) and docking manager (titled side panels with splitters): plain Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;

namespace ComponentFactory.Krypton.Workspace
{
	public class KryptonWorkspaceSequence : Component
	{
		public List<Component> Children { get; } = new List<Component>();
		public Orientation Orientation { get; set; }
		public string StarSize { get; set; }
		public string UniqueName { get; set; }
		public KryptonWorkspace WorkspaceControl { get; set; }
	}

	// A navigator in a workspace; its bar has a maximize / restore button.
	public class KryptonWorkspaceCell : KryptonNavigator
	{
		internal KryptonWorkspace Workspace;
		public string StarSize { get; set; }
		public string UniqueName { get; set; }
		/// <summary>
		/// AllowPageDrag is not read here, on the cell or on the workspace; pages cannot be dragged
		/// between cells as Krypton allows.
		/// </summary>
		public bool AllowPageDrag { get; set; }
		public event EventHandler MaximizeRestoreClicked;
		internal override bool HasMaxButton => Workspace != null;
		internal override void MaxClicked()
		{
			Workspace.MaximizedCell = Workspace.MaximizedCell == this ? null : this;
			MaximizeRestoreClicked?.Invoke(this, EventArgs.Empty);
		}
	}

	public class KryptonWorkspace : Control, ISupportInitialize
	{
		KryptonWorkspaceCell _max; bool _built;
		public KryptonWorkspace() { Root = new KryptonWorkspaceSequence { WorkspaceControl = this }; }
		public KryptonWorkspaceSequence Root { get; }
		public bool AllowPageDrag { get; set; }
		// The one cell shown over the whole workspace; null shows them all.
		public KryptonWorkspaceCell MaximizedCell { get { return _max; } set { _max = value; Build(); } }
		public void BeginInit() { }
		public void EndInit() { Build(); }
		/// <summary>
		/// Cells are laid out only on EndInit, on a MaximizedCell change or at the first layout, so
		/// later edits to Root.Children appear only after one of these; Krypton's workspace lays
		/// out again when its children change.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e) { if (!_built) Build(); base.OnLayout(e); }

		static IEnumerable<KryptonWorkspaceCell> Cells(KryptonWorkspaceSequence s)
		{
			foreach (var c in s.Children)
				if (c is KryptonWorkspaceCell) yield return (KryptonWorkspaceCell)c;
				else if (c is KryptonWorkspaceSequence) foreach (var x in Cells((KryptonWorkspaceSequence)c)) yield return x;
		}

		void Build()
		{
			_built = true;
			SuspendLayout();
			foreach (var c in Cells(Root)) { c.Workspace = this; c.Parent = null; }
			var old = new List<Control>();
			foreach (Control c in Controls) old.Add(c);
			Controls.Clear();
			foreach (var c in old) if (!(c is KryptonWorkspaceCell)) c.Dispose();
			var top = _max ?? Make(Root);
			if (top != null) { top.Dock = DockStyle.Fill; Controls.Add(top); }
			ResumeLayout();
		}

		Control Make(KryptonWorkspaceSequence s)
		{
			var cs = new List<Control>(); var ws = new List<double>();
			bool h = s.Orientation == Orientation.Horizontal;
			foreach (var c in s.Children)
			{
				var seq = c as KryptonWorkspaceSequence;
				var ctl = seq != null ? Make(seq) : c as Control;
				if (ctl == null) continue;
				cs.Add(ctl); ws.Add(Weight(seq != null ? seq.StarSize : (c as KryptonWorkspaceCell)?.StarSize, h ? 0 : 1));
			}
			return cs.Count == 0 ? null : Chain(cs, ws, 0, h);
		}

		// "w*,h*": the weight along the sequence's direction, 1 when not given.
		static double Weight(string star, int i)
		{
			double w;
			var parts = (star ?? "").Split(',');
			return parts.Length > i && double.TryParse(parts[i].Trim().TrimEnd('*'), NumberStyles.Float, CultureInfo.InvariantCulture, out w) && w > 0 ? w : 1;
		}

		Control Chain(List<Control> cs, List<double> ws, int i, bool h)
		{
			if (i == cs.Count - 1) return cs[i];
			double rest = 0;
			for (int k = i + 1; k < ws.Count; k++) rest += ws[k];
			var sc = new WeightedSplit { Ratio = ws[i] / (ws[i] + rest), Orientation = h ? Orientation.Vertical : Orientation.Horizontal, Size = Size };
			cs[i].Dock = DockStyle.Fill; sc.Panel1.Controls.Add(cs[i]);
			var r = Chain(cs, ws, i + 1, h); r.Dock = DockStyle.Fill; sc.Panel2.Controls.Add(r);
			return sc;
		}

		// Keeps the first panel's share of the length when resized; a drag sets a new share.
		class WeightedSplit : SplitContainer
		{
			internal double Ratio; bool _set;
			int Len => Orientation == Orientation.Vertical ? Width : Height;
			protected override void OnSizeChanged(EventArgs e)
			{
				base.OnSizeChanged(e);
				int max = Len - Panel2MinSize - SplitterWidth;
				if (max <= Panel1MinSize) return;
				_set = true;
				try { SplitterDistance = Math.Max(Panel1MinSize, Math.Min(max, (int)(Len * Ratio))); } catch (ArgumentException) { }
				_set = false;
			}
			public WeightedSplit() { SplitterMoved += (s, e) => { if (!_set && Len > 0) Ratio = (double)SplitterDistance / Len; }; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) foreach (var c in Cells(Root)) c.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace ComponentFactory.Krypton.Docking
{
	public enum DockingEdge { Left, Bottom }
	public class KryptonDockingControl { internal Control Target; internal int Content; }
	public class KryptonDockingFloating { }

	// Puts each page as a titled panel with a splitter on an edge of the managed control.
	public class KryptonDockingManager : Component
	{
		KryptonDockingControl _c;
		public KryptonDockingControl ManageControl(Control c) => _c = new KryptonDockingControl { Target = c, Content = c.Controls.Count };
		/// <summary>
		/// The form is ignored and nothing floats here; Krypton's docking manager lets docked pages
		/// float in windows owned by that form.
		/// </summary>
		public KryptonDockingFloating ManageFloating(Form f) => new KryptonDockingFloating();
		/// <summary>
		/// The path is ignored here, and placed pages cannot be closed, auto-hidden or moved,
		/// unlike in Krypton's docking manager.
		/// </summary>
		public void AddDockspace(string path, DockingEdge edge, KryptonPage[] pages)
		{
			var t = _c.Target; var d = edge == DockingEdge.Left ? DockStyle.Left : DockStyle.Bottom;
			foreach (var p in pages)
			{
				var head = new Label { Text = p.TextTitle ?? p.Text, Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight };
				var box = new Panel { Dock = d, Size = new Size(p.Width, p.Height + head.Height) };
				p.Dock = DockStyle.Fill;
				box.Controls.Add(p); box.Controls.Add(head);
				t.Controls.Add(box); t.Controls.SetChildIndex(box, _c.Content);
				var sp = new Splitter { Dock = d };
				t.Controls.Add(sp); t.Controls.SetChildIndex(sp, _c.Content);
			}
		}
	}
}
