/*
 * Shows a breadcrumb bar over an array of BSON documents and keeps a second document view,
 * Renderer2, in step with it. A root crumb names what is shown, and the trail string adds one
 * crumb per segment, split on " :: ". The first segment is an index into the array and later
 * segments are a path inside that document. Setting the documents or the trail re-renders the bar,
 * and clicking a crumb cuts the trail back to that crumb.
 */
using MUI = RenmeTo;
using MongoDB.Bson;
using System;
using System.Collections.Generic;
namespace RenmeTo
{
	using ComponentFactory.Krypton.Toolkit;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using MongoDB.Bson;
	
	public class ComCrumbs : UserControl, IMShowDocuments
	{
		public static string sep;
		private System.ComponentModel.IContainer components;
		private ComCrumbNav comCrumbNav1;
		private BsonDocument[] _bsonDocs;
		private string _trail;
		private string _mainText;
		private ComBsonDocuments hj;
		
		public ComCrumbs()
		{
			components = null;
			_trail = null;
			_mainText = null;
			InitializeComponent();
			// Renders before the click handler is attached; Renderer2 is still unset here, so only
			// the crumb bar is filled.
			RenderMe();
			comCrumbNav1.CrumbSelected += comCrumbNav1_CrumbSelected;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			comCrumbNav1 = new MUI::ComCrumbNav();
			SuspendLayout();
			comCrumbNav1.Crumbs = null;
			comCrumbNav1.Dock = DockStyle.Fill;
			comCrumbNav1.Font = new Font("Segoe UI", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
			comCrumbNav1.Location = new Point(3, 3);
			comCrumbNav1.Name = "comCrumbNav1";
			comCrumbNav1.Size = new Size(347, 48);
			comCrumbNav1.TabIndex = 0;
			AutoScaleDimensions = new SizeF(7f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(comCrumbNav1);
			Font = new Font("Segoe UI", 8.610001f, FontStyle.Regular, GraphicsUnit.Point, 0);
			MaximumSize = new Size(400, 54);
			MinimumSize = new Size(100, 54);
			Name = "ComCrumbs";
			Size = new Size(353, 54);
			ResumeLayout(false);
		}

        public ComBsonDocuments Renderer2
        {
            get
            {
                return hj;
            }
            set
            {
                hj = value;
            }
        }

        public string Trail
        {
            get
            {
                return _trail;
            }

            set
            {
                _trail = value;
                RenderMe();
            }
        }

        public string MainText
        {
            set
            {
                // Stored without re-rendering, so the new label appears only on the next render.
                _mainText = value;
            }
        }

        public BsonDocument[] BsonDocuments
        {
            set
            {
                _bsonDocs = value;
                // New documents drop the old trail, so the view returns to the root crumb.
                _trail = null;
                RenderMe();
            }
        }

        protected void RenderMe()
        {
            List<MKeyValue> list = new List<MKeyValue>();
            MKeyValue value = new MKeyValue("", null);
			// Root label: null gives "Nothing", an empty array gives "Document" and three
			// documents give "Collection (3)"; a non-empty MainText replaces any of these.
			if (_bsonDocs == null)
            {
                value.Key = "Nothing";
            }
			else
			{
            	if (_bsonDocs.Length == 0)
				{
                	value.Key = "Document";
				}
            	else
				{
                	value.Key = string.Format("Collection ({0})", _bsonDocs.Length);
				}
			}
            if (!string.IsNullOrEmpty(_mainText))
            {
                value.Key = _mainText;
            }
			list.Add(value);
			if (!string.IsNullOrEmpty(Trail))
            {
				string[] parts = Trail.Split(new string[]{" :: "}, StringSplitOptions.None);
 				foreach(string part in parts)
                    list.Add(new MKeyValue(part, null));
            }
            comCrumbNav1.Crumbs = list.ToArray();
            if (Renderer2 != null)
            {
                // Only the root crumb means there is no trail, so the whole array is passed on
                // unchanged.
                if (list.Count == 1)
                {
                    Renderer2.BsonDocuments = _bsonDocs;
                    return;
                }

                // For the trail "2 :: address", document 2 is picked and the path ["address"] is
                // followed inside it; the value reached is read as a document.
                List<string> path = new List<string>(Trail.Split(new string[] { " :: " }, StringSplitOptions.None));
                string index = path[0];
                path.RemoveAt(0);
                BsonValue subValue = MUtil.Bson.NavigatePath(_bsonDocs[int.Parse(index)], path.ToArray());
                Renderer2.BsonDocuments = new BsonDocument[] { subValue.AsBsonDocument };
            }
        }

        private void comCrumbNav1_CrumbSelected(object sender, EventArgs e)
        {
            MKeyValue[] crumbs = comCrumbNav1.Crumbs;
            List<string> list = new List<string>();
            // The tag is read as the clicked crumb's position. Crumb 0 is the root label, so only
            // crumbs 1 to i form the new trail, and clicking the root gives an empty trail.
            int i = (int)(e as MEventArgs).Tag;
            int crumb = 1;
            while (crumb <= i)
            {
                list.Add(crumbs[crumb].Key);
                crumb += 1;
            }

            Trail = string.Join(" :: ", list.ToArray());
        }
	}

}
