/*
 * Turns BSON query results into HTML fragments that draw charts in the browser, alongside a
 * singleton registry of UI services and no-op status and history stubs. A chart caller sets
 * Dataset, XKey, YKey and optionally Color1, then calls GetHtml. GetHtml runs DoCalculations to
 * pull key values out of the documents and serialise them as JavaScript literals, then wraps the
 * output of DrawChart in a canvas element plus script tags. MChart subclasses change the chart
 * only by overriding DoCalculations, DrawChart, DrawSpecificChart or AttachSeries, each of which
 * returns JavaScript text built with String.Format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Web;
using MongoDB.Bson;
using static RenmeTo.MUtil;

namespace RenmeTo
{
    /// <summary>
    /// Options holder whose two flags both start true and are only read and written through the
    /// properties.
    /// </summary>
    public class TreeMenu
    {
        public TreeMenu() { Show = true; AllowExplore = true; }
        public Boolean Show { get; set; }
        public Boolean AllowExplore { get; set; }
    }

    /// <summary>
    /// Process-wide registry for the history, status, explorer and parent services; callers assign
    /// each property once and read it back through Get().
    /// </summary>
    public class MGlobal : IMGlobal
    {
        /// <summary>
        /// Shared instance created lazily by Get; the private constructor leaves Get as the only
        /// way to obtain one.
        /// </summary>
        private static IMGlobal _me = null;
        /// <summary>
        /// Each backing field stays null until a caller assigns the matching property, because
        /// nothing in this class creates the services.
        /// </summary>
        private IMHistorical dl;
        private IMStatus dm;
        private IMExplorer dn;
        private IMParent dp;
        private MGlobal() { }
        /// <summary>
        /// The first call creates the instance and later calls return that same object; there is no
        /// locking, so two first calls racing on separate threads could each build one.
        /// </summary>
        public static IMGlobal Get()
        {
            if (_me == null) _me = new MGlobal();
            return _me;
        }
        public IMHistorical History
        {
            get { return dl; }
            set { dl = value; }
        }
        public IMStatus Status
        {
            get { return dm; }
            set { dm = value; }
        }
        public IMExplorer Explorer
        {
            get { return dn; }
            set { dn = value; }
        }
        public IMParent Parent
        {
            get { return dp; }
            set { dp = value; }
        }
    } // MGlobal

    /// <summary>
    /// Status sink whose notification methods all ignore their arguments; only the Status text is
    /// kept, so it can stand in wherever an IMStatus is required without a real window.
    /// </summary>
    public class MockStatusBar : IMStatus
    {
        public MockStatusBar() { }
        public void RegisterWindow(IMMdiChild source) { }
        public void ReleaseWindow(IMMdiChild source) { }
        public void SwitchWindowTo(IMMdiChild source) { }
        public void BeginExecution(IMMdiChild source) { }
        public void FinishExecution(IMMdiChild source, Int32 numDocs) { }
        public void FinishExecution(IMMdiChild source, Int32 numDocs, Boolean updateGui) { }
        public void BeginRenderView(IMView view) { }
        public void FinishRenderView(IMView view, TimeSpan loadTime) { }
        private String dq;
        /// <summary>
        /// Plain storage: it returns whatever was last assigned, and null before any assignment.
        /// </summary>
        public String Status
        {
            get { return dq; }
            set { dq = value; }

        }
    } // MockStatusBar

    /// <summary>
    /// History sink that discards every command and begin/end marker it receives.
    /// </summary>
    public class MockHistory : IMHistorical
    {
        public MockHistory() { }
        public void AddUnitCommand(String command) { }
        public void CommandBegin() { }
        public void AddCommand(String cmd) { }
        public void CommandEnd() { }
    } // MockHistory
    
    public partial class MChart
    {
        /// <summary>
        /// Element id of the canvas written by GetHtml; the drawing scripts look the element up by
        /// a fixed id, so Tag and those ids have to match.
        /// </summary>
        protected String Tag;
        /// <summary>
        /// Raw values pulled from Dataset by DoCalculations; both stay null when the matching key
        /// is empty.
        /// </summary>
        protected Object[] xData;
        protected Object[] yData;
        /// <summary>
        /// JavaScript array literals built from xData and yData by JSArray, or null when the key is
        /// empty or the subclass skips the calculation.
        /// </summary>
        protected String xDataJs;
        protected String yDataJs;
        private String dr;
        private String ds;
        private Int32 dt;
        private Int32 du;
        private String dv;
        private String dw;
        private Color dx;
        private String[] dy;
        private BsonDocument[] dz;
        /// <summary>
        /// Width and Height default to 640 by 580, but they reach the page only through the Bluff
        /// drawing code; the canvas style written by GetHtml is a fixed 1100 by 580.
        /// </summary>
        public MChart()
        {
            Tag = "charttag";
            xData = null;
            yData = null;
            xDataJs = null;
            yDataJs = null;
            Width = 640;
            Height = 580;
            XDefault = YDefault = "";
        }
        public String XDefault
        {
            get { return dr; }
            set { dr = value; }
        }
        public String YDefault
        {
            get { return ds; }
            set { ds = value; }
        }
        public Int32 Width
        {
            get { return dt; }
            set { dt = value; }
        }
        public Int32 Height
        {
            get { return du; }
            set { du = value; }
        }
        public String XKey
        {
            get { return dv; }
            set { dv = value; }
        }
        public String YKey
        {
            get { return dw; }
            set { dw = value; }
        }
        /// <summary>
        /// Used by the Emprise bar, line and area charts, which split it into red, green and blue
        /// parts to form an rgb() colour string.
        /// </summary>
        public Color Color1
        {
            get { return dx; }
            set { dx = value; }
        }
        /// <summary>
        /// Relative script URLs that GetHtml turns into script tags; each entry is inserted into
        /// src exactly as given.
        /// </summary>
        protected String[] Scripts
        {
            get { return dy; }
            set { dy = value; }
        }
        public BsonDocument[] Dataset
        {
            get { return dz; }
            set { dz = value; }
        }
        /// <summary>
        /// Base step that fills the data arrays; an empty XKey or YKey leaves the matching array
        /// and its JavaScript text untouched, so callers must cope with null.
        /// </summary>
        protected virtual void DoCalculations()
        {
            if (!String.IsNullOrEmpty(XKey))
            {
                // Reads one value per document for the key, with XDefault as the fallback value
                // passed to the lookup.
                xData = Bson.GetValues(Dataset, XKey, XDefault);
                xDataJs = JSArray(xData);
            }
            if (!String.IsNullOrEmpty(YKey))
            {
                yData = Bson.GetValues(Dataset, YKey, YDefault);
                // Y values are checked against the numeric default before they are serialised,
                // since the chart plots them as numbers.
                ExpectNumeric(yData, YDefault);
                yDataJs = JSArray(yData);
            }
        }
        public virtual String DrawChart()
        {
            return "";
        }
        protected virtual String DrawSpecificChart()
        {
            return "";
        }
        /// <summary>
        /// Runs the calculations first so that DrawChart sees the filled fields, then writes the
        /// canvas, the library script tags and finally the inline drawing script. The library tags
        /// come before the inline script so the libraries are loaded before the drawing code that
        /// uses them runs.
        /// </summary>
        public String GetHtml()
        {
            DoCalculations();
            String scripts = "";
            // A chart with no Scripts gets no library tags, leaving only the canvas and the inline
            // script.
            if (Scripts != null)
            {
                foreach (String script in Scripts)
                {
                    scripts += String.Format("<script src=\"{0}\"></script>{1}", script, Environment.NewLine);
                }
            }
            String html = String.Format(
                "<canvas id=\"{2}\" style=\"height: 580px; width: 1100px; \"></canvas>" +
                "{0}" +
                "<script> {1} </script>",
                scripts, DrawChart(), Tag
            );
            return html;
        }
        /// <summary>
        /// Joins each element's ToString with commas and no quoting, so it suits numbers: { 1, 2, 3
        /// } gives "[ 1,2,3 ]". String values would come out as bare words, and a null element
        /// throws when ToString is called.
        /// </summary>
        public static String JSArray(Object[] arr)
        {
            List<String> data = new List<String>();
            for (var i = 0; i < arr.Length; i++) data.Add(arr[i].ToString());
            return String.Format("[ {0} ]", String.Join(",", data.ToArray()));
        }
        /// <summary>
        /// Lists every integer from 'from' to 'to' inclusive: (2, 5) appends "2,3,4," and then 5,
        /// giving "[ 2,3,4,5 ]". When from is not below to, the loop adds nothing and the result is
        /// just "[ to ]".
        /// </summary>
        public static String JSPoints(Int32 from, Int32 to)
        {
            StringBuilder p = new StringBuilder();
            for (var i = from; i < to; i++) p.Append(i).Append(",");
            StringBuilder asd = p.Append(to);
            return String.Format("[ {0} ]", p.ToString());
        }
    } // MChart

    /// <summary>
    /// Chart family drawn by the Bluff library, with numeric Y values that default to "0";
    /// subclasses only change which Bluff graph type DrawSpecificChart creates.
    /// </summary>
    public class MBluff : MChart
    {
        public MBluff() 
        {
            XDefault = "";
            YDefault = "0";
            Scripts = new String[] {
                "bluff/js-class.js", "bluff/bluff-min.js", "bluff/bluff-excanvas-min.js"
            };
        }
        /// <summary>
        /// Replaces the base calculation with nothing, so xDataJs and yDataJs keep whatever values
        /// they already hold when DrawChart runs.
        /// </summary>
        protected override void DoCalculations()
        {
        }
        /// <summary>
        /// Puts the graph creation script from DrawSpecificChart first, then feeds the Y array in
        /// as one dataset, fixes the axis minimum at zero and draws the chart.
        /// </summary>
        public override String DrawChart()
        {
            // The label function indexes the X array by point number n, so it is only built when X
            // values exist.
            String extraXAxis = String.IsNullOrEmpty(xDataJs) ?
                "" : ",labels_func: function(n, graph) { return " + xDataJs + "[n]; }";
            String chart = String.Format(@"
                {0}
                graph.data('First dataset', {1});
                graph.minimum_value = 0;
                graph.x_axis_label = function() {{ return 'This set of x-axis labels is rendered as a function all the way over here'; }}
                graph.draw();
            ", DrawSpecificChart(), yDataJs, extraXAxis);
            return chart;
        } // DrawChart
        /// <summary>
        /// Looks up the canvas by the literal id 'charttag', which matches the default Tag set in
        /// the MChart constructor.
        /// </summary>
        protected override String DrawSpecificChart()
        {
            return String.Format(@"
                var canvas = document.getElementById('charttag');
                var graph = new Bluff.Line(canvas, {0}, {1});
                graph.tooltips = true;
            ", Width, Height);
        }
    }

    /// <summary>
    /// Bluff bar chart whose X labels are tilted by -25 so long labels fit under the bars.
    /// </summary>
    public class MBluffBar : MBluff
    {
        public MBluffBar() { }
        protected override String DrawSpecificChart()
        {
            return String.Format(@"
                var canvas = document.getElementById('charttag');
                var graph = new Bluff.Bar(canvas, {0}, {1});
                graph.tooltips = true;
                graph.x_axis_label_rotation = -25;
            ", Width, Height);
        }
    }

    /// <summary>
    /// Same line chart as the MBluff default, stated explicitly.
    /// </summary>
    public class MBluffLine : MBluff
    {
        public MBluffLine() { }
        protected override String DrawSpecificChart()
        {
            return String.Format(@"
                var canvas = document.getElementById('charttag');
                var graph = new Bluff.Line(canvas, {0}, {1});
                graph.tooltips = true;
            ", Width, Height);
        }
    }

    /// <summary>
    /// Chart family built on the Rickshaw-based multi-graph page script. Subclasses only supply
    /// AttachSeries, whose JavaScript is placed between creating the app and initialising and
    /// rendering it.
    /// </summary>
    public abstract class MEmprise : MChart
    {
        protected String _xyJS;
        public MEmprise() 
        {
            _xyJS = null;
            XDefault = ""; YDefault = "0";
            Scripts = new String[] { "emprise/emprise.v0.783.js" };
            // The Emprise page draws into the elements with ids #chart and #wrapper and the y-axis
            // containers, not into this canvas; the tag only names the canvas that GetHtml writes.
            Tag = "multiseriestag";
        }
        /// <summary>
        /// Builds _xyJS, an array of {x, y} objects with both values as JavaScript strings; the
        /// base step must fill yData, so YKey has to be set or yData.Length throws.
        /// </summary>
        protected override void DoCalculations()
        {
            base.DoCalculations();
            // Without an XKey there are no labels, so one empty slot is made per document and
            // filled below.
            if (xData == null) xData = new Object[Dataset.Length];
            // Blank or missing labels get a number that counts from one: an empty label at index 0
            // becomes "DefaultNameNo1".
            for (var i = 0; i < xData.Length; i++) 
                if (xData[i] == null || String.IsNullOrEmpty(xData[i].ToString()))
                    xData[i] = String.Format("DefaultNameNo{0}", i + 1);
            var list = new List<String>();
            // Pairs are driven by yData's length and index xData by the same position, so xData
            // must have at least as many entries as yData.
            for (var i = 0; i < yData.Length; i++)
            {
                // Both parts are escaped for a double-quoted JavaScript string; double quotes in
                // labels are first turned into single quotes, so a label like say "hi" is written
                // as say 'hi'.
                var y = HttpUtility.JavaScriptStringEncode(yData[i].ToString());
                var x = HttpUtility.JavaScriptStringEncode(xData[i].ToString().Replace("\"", "'"));
                list.Add(String.Format(" {{ x: \"{0}\", y: \"{1}\"}} ", x, y));
            }
            _xyJS = String.Format("[ {0} ]", String.Join(",", list.ToArray()));
        } // DoCalculations
        /// <summary>
        /// Insert creates a y-axis element for each series under #yaxis or #secondaryyaxis,
        /// numbering it one above the highest yaxis_N id already there. The series gets the colour
        /// from the passed object or else the next palette colour, and it is drawn as bars only
        /// when that colour is an empty string. MyAxisFormatter labels ticks using the first stored
        /// series on the same side. The doubled braces in the template become single braces after
        /// formatting.
        /// </summary>
        public override String DrawChart()
        {
            var chart = String.Format(@"
            
                var chartdata = {{}};

                // Emprise
                var seriesCount = 1;
                var seriesStorage = {{}};
                var colors = {{ primary: {{}}, secondary: {{}} }};
                colors.primary = new Rickshaw.Color.Palette( {{ scheme: 'colorwheel' }} );
                colors.secondary = new Rickshaw.Color.Palette( {{ scheme: 'colorwheel' }} );

                function Insert(isPrimary, seriesObj) {{
	                var element = document.querySelector('#'+ (isPrimary? '' : 'secondary') +'yaxis');
	                var string = element.innerHTML;
	                var count = 0;
	                while ((match = /id=['""]yaxis_(\d+)['""]/gmi.exec( string )) !== null) {{
		                count = 1+ parseInt(match[1]);
	                }}

	                var yaxis = document.createElement('div');
	                yaxis.id = 'yaxis_'+ count;
	                yaxis.style.fontFamily = 'Arial';
	                yaxis.style.fontSize = '12px';
	                yaxis.style.color = '#808080';
	                yaxis.setAttribute('_is_primary', isPrimary);
	                element.appendChild( yaxis );

	                var axis = new Rickshaw.Graph.Axis.Y.Scaled( {{
		                element: document.getElementById(yaxis.id),
		                graph: this.app.graph,
		                orientation: isPrimary? 'left' : 'right',
		                scale: d3.scale.linear().domain([0, 100]),
		                tickFormat: isPrimary? (function(y) {{ return MyAxisFormatter(y, 'LEFT'); }}) : (function(y) {{ return MyAxisFormatter(y, 'RIGHT'); }}),
	                }} );
		                
	                axis._is_primary = isPrimary;
	                axis.render();
	                var series = {{}};
	                var color = seriesObj.hasOwnProperty('color')? seriesObj.color : ( isPrimary? colors.primary : colors.secondary).color();

	                series.color = color;
	                series.data  = seriesObj.hasOwnProperty('data')? seriesObj.data : [];
	                series.name  = seriesObj.hasOwnProperty('legend')? seriesObj.legend : 'Series '+ this.seriesCount;
	                series.scale = axis.scale;
	                series._is_primary = isPrimary ? true : false;
	                series.renderer = (series.color == '' ? 'bar' : 'line');
		
	                this.app.graph.series.push( series );
	                series.id = this.seriesCount++;
	                this.seriesStorage[ series.id ] = series;

	                return this.app.legend.addLine( series, isPrimary );
                }}


                function MyAxisFormatter(y, position) {{
	                series = this.seriesStorage;
		
	                for (var i in series) {{
		                if ( series.hasOwnProperty(i) ) {{
			                if (
				                (series[i]._is_primary == true && position == 'LEFT' ) ||
				                (series[i]._is_primary == false && position == 'RIGHT' )
			                ) {{

				                series[i].scale.domain()[1] = y; 
				                return series[i].scale.domain()[1];
			                }}

		                }}
	                }}
                }}


	                chartdata.graphPrimary = {{
		                element: document.querySelector('#chart'),
		                width: document.getElementById('wrapper').clientWidth - 150,
		                height: window.innerHeight - 100
	                }};



                document.querySelector('body').style.backgroundColor = 'white';

                app = new MultiGraphTest.App( chartdata );

                this.app = app;
                {0}

                app.shelving.init();
                app.preview.init();
                app.legend.render();
                app.render();
                
				$('.rickshaw_legend_toggle').remove();

            ", AttachSeries());
            return chart;
        }
        /// <summary>
        /// Returns null in this base class; String.Format inserts nothing for a null argument, so
        /// the page then renders with no series.
        /// </summary>
        protected virtual String AttachSeries()
        {
            return null;
        }
    }

    /// <summary>
    /// Passes the colour on the series object itself, so Insert uses it instead of a palette
    /// colour.
    /// </summary>
    public class MEmpriseBar : MEmprise
    {
        public MEmpriseBar() { }
        protected override String AttachSeries()
        {
            return String.Format(
                "Insert( true, {{ legend: 'Legend Item 1', data: {0} .map(function(d) {{ return {{x: d.x, y: d.y}} }}), color: 'rgb({1},{2},{3})' }} );",
                _xyJS, Color1.R, Color1.G, Color1.B
            );
        }
        
    }

    /// <summary>
    /// Places the colour on every data point instead of on the series, so Insert picks the series
    /// colour from the primary palette.
    /// </summary>
    public class MEmpriseLine : MEmprise
    {
        public MEmpriseLine() { }
        protected override String AttachSeries()
        {
            return String.Format(
                "Insert( true, {{ legend: 'Legend Item 1', data: {0} .map(function(d) {{ return {{x: d.x, y: d.y, color: 'rgb({1},{2},{3})'}} }}) }} );",
                _xyJS, Color1.R, Color1.G, Color1.B
            );
        }
    }

    /// <summary>
    /// Adds the series like the bar variant, then sets a stroke width of 1 and turns unstacking off
    /// on the graph renderer.
    /// </summary>
    public class MEmpriseArea : MEmprise
    {
        public MEmpriseArea() { }
        protected override String AttachSeries()
        {
            return String.Format(
                "Insert( true, {{ legend: 'Legend Item 1', data: {0} .map(function(d) {{ return {{x: d.x, y: d.y}}; }}), color: 'rgb({1},{2},{3})' }} );" +
                "app.graph.renderer.setStrokeWidth(1); app.graph.renderer.setUnstack(false);",
                _xyJS, Color1.R, Color1.G, Color1.B
            );
        }
    }

    /// <summary>
    /// Pie variant that replaces the Rickshaw graph with a CanvasJS chart.
    /// </summary>
    public class MEmprisePie : MEmprise
    {
        public MEmprisePie() { }
        /// <summary>
        /// Calls the base step first for the default labels and the pairing checks, then rebuilds
        /// _xyJS as {y, label} objects, discarding the string pairs the base step produced.
        /// </summary>
        protected override void DoCalculations()
        {
            base.DoCalculations();
            var list = new List<String>();
            // Here y is written as a bare value rather than a quoted string, so it goes out as a
            // JavaScript number; only the label is escaped.
            for (var i = 0; i < yData.Length; i++)
            {
                var y = yData[i].ToString();
                var x = HttpUtility.JavaScriptStringEncode(xData[i].ToString().Replace("\"", "'"));
                list.Add(String.Format(" {{ y: {0}, label: \"{1}\" }} ", y, x));
            }
            _xyJS = String.Format("[ {0} ]", String.Join(",", list.ToArray()));
        } // DoCalculations
        /// <summary>
        /// Destroys the legend and graph that the app created just before this script runs, then
        /// builds and renders a CanvasJS chart in the 'chart' element from _xyJS.
        /// </summary>
        protected override String AttachSeries()
        {
            String chart = String.Format(
                "app.legend.destroy(); app.graph.destroy(); var chart = new CanvasJS.Chart('chart', {{" +
                " data: [ {0} ] }}); chart.render();",
                _xyJS
            );
            return chart;
        }
    }
}
