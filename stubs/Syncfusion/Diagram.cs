// Replacement for the diagram control the program uses (schema designer only): a scrolling panel hosting node controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	public enum OfficeScrollBars { Metro }
	public enum Office2007ColorScheme { Blue }
}

// Namespaces the program imports but takes nothing from.
namespace Syncfusion.Windows.Forms.Tools { static class Namespace { } }

namespace Syncfusion.Diagram.Windows { static class Namespace { } }

namespace Syncfusion.Windows.Forms.Diagram
{
	public enum ActivateStyle { Click }
	public enum PathGradientBrushStyle { Ellipse }

	public delegate void PropertyChangedEventHandler(PropertyChangedEventArgs evtArgs);

	public class PropertyChangedEventArgs : EventArgs
	{
		public PropertyChangedEventArgs(object node, string name) { NodeAffected = node; PropertyName = name; }
		public object NodeAffected { get; }
		public string PropertyName { get; }
	}

	public class EventSink
	{
		public event PropertyChangedEventHandler PropertyChanged;
		internal void Raise(object node, string name) => PropertyChanged?.Invoke(new PropertyChangedEventArgs(node, name));
	}

	public class MeasureSize { public string DisplayName; public float Width, Height; }
	public class Controller { public SizeF PasteOffset; }
	public class EditStyle { public bool AllowRotate = true; }
	public class BackgroundStyle { public PathGradientBrushStyle PathBrushStyle; }
	public class LineStyle { public float[] DashPattern; public Color LineColor; }
	public class ShadowStyle { public Color Color, ForeColor; }

	// A node is its hosted control; position and size are read from the control.
	public class ControlNode
	{
		readonly Control c;
		public ControlNode(Control control, RectangleF bounds) { c = control; c.Bounds = Rectangle.Round(bounds); }
		public object HostingControl => c;
		public ActivateStyle ActivateStyle { get; set; }
		public EditStyle EditStyle { get; } = new EditStyle();
		public PointF PinPoint => new PointF(c.Left + c.Width / 2f, c.Top + c.Height / 2f);
		public SizeF Size => c.Size;
	}

	public class Model : Component, ISupportInitialize
	{
		internal Control Host;
		public Model(IContainer container) { container?.Add(this); }
		public BackgroundStyle BackgroundStyle { get; } = new BackgroundStyle();
		public MeasureSize DocumentScale { get; } = new MeasureSize();
		public MeasureSize DocumentSize { get; } = new MeasureSize();
		public LineStyle LineStyle { get; } = new LineStyle();
		public ShadowStyle ShadowStyle { get; } = new ShadowStyle();
		public SizeF LogicalSize { get; set; }
		public EventSink EventSink { get; } = new EventSink();
		public List<ControlNode> Nodes { get; } = new List<ControlNode>();

		// Adds the node's control to the diagram; focusing it selects the node.
		public int AppendChild(ControlNode node)
		{
			Nodes.Add(node);
			var c = (Control)node.HostingControl;
			c.Enter += (s, e) => EventSink.Raise(node, "IsSelected");
			Host?.Controls.Add(c);
			return Nodes.Count - 1;
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace Syncfusion.Windows.Forms.Diagram.Controls
{
	public class View
	{
		public class GridSettings { public float MinPixelSpacing; }
		public Rectangle ClientRectangle;
		public Controller Controller;
		public GridSettings Grid { get; } = new GridSettings();
		public RectangleF ScrollVirtualBounds;
	}

	public class Diagram : Panel, ISupportInitialize
	{
		Model model;
		public Diagram(IContainer container) { container?.Add(this); AutoScroll = true; }
		public Controller Controller { get; } = new Controller();
		public View View { get; } = new View();
		public Model Model
		{
			get => model;
			set { model = value; model.Host = this; foreach (var n in model.Nodes) Controls.Add((Control)n.HostingControl); }
		}
		public OfficeScrollBars GridOfficeScrollBars { get; set; }
		public bool Office2007ScrollBars { get; set; }
		public Office2007ColorScheme Office2007ScrollBarsColorScheme { get; set; }
		public object LayoutManager { get; set; }
		public RectangleF ScrollVirtualBounds { get; set; }
		public bool SmartSizeBox { get; set; }
		public new bool HScroll { get; set; }
		public new bool VScroll { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
}
