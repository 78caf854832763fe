using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace RenmeTo
{
	public class ComBsonTable : ComBsonDocuments, IMExternalEdit
	{
		///
		/// Event triggered when a cell is double clicked
		/// 
		/// KeyValue Pairs
		///		Key = Column Name
		///		Value = ColumnIndex
		///	
		public event MKeyValue.KeyValueHandler CellDoubleClicked;
		/// <summary>
		/// Request to save a value to the Storage by key
		/// </summary>
		public event MKeyValue.KeyValueHandler RequestSaveValue;

		IContainer components = null;
		Panel pnlFeedback;
		Label lblLoading;
		KryptonDataGridView kTable;
		DataGridViewTextBoxColumn Column1;
		KryptonPanel kryptonPanel1;
		ImageList icons;

		List<string> _columns = new List<string>();  //Column order
		List<BsonType> _colTypes = new List<BsonType>();
		Dictionary<string, int> _colWidths = new Dictionary<string, int>();
		Size _size = new Size();  //Track Size changes
		List<object[]> _data = null;
		Dictionary<int, int> _rowMatch = null;
		DataGridViewAutoSizeColumnsMode _autoStyle = DataGridViewAutoSizeColumnsMode.None;
		Dictionary<int, Dictionary<string, string>> _tooltips = null;
		bool _sorted = true;
		bool _editing = false;
		object _origEditValue = null;
		string _dataErrorValue = null;
		Control _editControl = null;

		public ComBsonTable()
		{
			InitializeComponent();
			BuildGui();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer

		void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ComBsonTable));
			this.pnlFeedback = new Panel();
			this.lblLoading = new Label();
			this.kTable = new KryptonDataGridView();
			this.Column1 = new DataGridViewTextBoxColumn();
			this.kryptonPanel1 = new KryptonPanel();
			this.icons = new ImageList(this.components);
			this.pnlFeedback.SuspendLayout();
			((ISupportInitialize)(this.kTable)).BeginInit();
			((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlFeedback
			// 
			this.pnlFeedback.BorderStyle = BorderStyle.FixedSingle;
			this.pnlFeedback.Controls.Add(this.lblLoading);
			this.pnlFeedback.Location = new Point(200, 150);
			this.pnlFeedback.Name = "pnlFeedback";
			this.pnlFeedback.Size = new Size(150, 40);
			this.pnlFeedback.TabIndex = 1;
			// 
			// lblLoading
			// 
			this.lblLoading.AutoSize = true;
			this.lblLoading.Location = new Point(40, 12);
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Size = new Size(59, 13);
			this.lblLoading.TabIndex = 0;
			this.lblLoading.Text = "Loading...";
			// 
			// kTable
			// 
			this.kTable.AllowUserToAddRows = false;
			this.kTable.AllowUserToDeleteRows = false;
			this.kTable.Columns.AddRange(new DataGridViewColumn[] {
				this.Column1});
			this.kTable.EditMode = DataGridViewEditMode.EditOnF2;
			this.kTable.GridStyles.Style = DataGridViewStyle.List;
			this.kTable.GridStyles.StyleBackground = PaletteBackStyle.ControlClient;
			this.kTable.Location = new Point(0, 0);
			this.kTable.MultiSelect = false;
			this.kTable.Name = "kTable";
			this.kTable.RowHeadersWidth = 24;
			this.kTable.Size = new Size(600, 400);
			this.kTable.TabIndex = 0;
			this.kTable.CellValueChanged += new DataGridViewCellEventHandler(this.kTable_CellValueChanged);
			this.kTable.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.kTable_CellBeginEdit);
			this.kTable.Sorted += new EventHandler(this.kTable_Sorted);
			this.kTable.CellDoubleClick += new DataGridViewCellEventHandler(this.kTable_CellDoubleClick);
			this.kTable.RowsAdded += new DataGridViewRowsAddedEventHandler(this.kTable_RowsAdded);
			this.kTable.CellEndEdit += new DataGridViewCellEventHandler(this.kTable_CellEndEdit);
			this.kTable.CellPainting += new DataGridViewCellPaintingEventHandler(this.kTable_CellPainting);
			this.kTable.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.kTable_EditingControlShowing);
			this.kTable.DataError += new DataGridViewDataErrorEventHandler(this.kTable_DataError);
			// 
			// Column1
			// 
			this.Column1.HeaderText = "Column1";
			this.Column1.Name = "Column1";
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.pnlFeedback);
			this.kryptonPanel1.Controls.Add(this.kTable);
			this.kryptonPanel1.Dock = DockStyle.Fill;
			this.kryptonPanel1.Location = new Point(0, 0);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new Size(600, 400);
			this.kryptonPanel1.TabIndex = 0;
			// 
			// icons
			// 
			this.icons.ImageStream = ((ImageListStreamer)(resources.GetObject("icons.ImageStream")));
			this.icons.TransparentColor = Color.Transparent;
			this.icons.Images.SetKeyName(0, "magnifier");
			// 
			// ComBsonTable
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.kryptonPanel1);
			this.Name = "ComBsonTable";
			this.Size = new Size(600, 400);
			this.pnlFeedback.ResumeLayout(false);
			this.pnlFeedback.PerformLayout();
			((ISupportInitialize)(this.kTable)).EndInit();
			((ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
		#region WinDesigner

		void BuildGui()
		{
			kTable.Dock = DockStyle.Fill;
			_autoStyle = GetAutoSizePreference();
		}
		DataGridViewAutoSizeColumnsMode GetAutoSizePreference()
		{
			try
			{
				// A missing setting or an out-of-range index falls back to no auto-sizing instead
				// of throwing.
				int lastStyle = Properties.Settings.Default.TableView_ColumnSizing;
				MKeyValue autoStyle = WinSettings._tableViewColumnSizings[lastStyle];
				return (DataGridViewAutoSizeColumnsMode)autoStyle.Tag;
			}
			catch
			{
				return DataGridViewAutoSizeColumnsMode.None;
			}
		}
		void SaveUserColumnWidths()
		{
			_colWidths.Clear();
			foreach (DataGridViewColumn col in kTable.Columns)
				_colWidths[col.Name] = col.Width;
		}
		void LoadUserColumnWidths()
		{
			if (_colWidths != null)
			{
				foreach (DataGridViewColumn col in kTable.Columns)
					if (_colWidths.ContainsKey(col.Name))
						col.Width = _colWidths[col.Name];
			}
		}
		void ConvertTableStyleToNone()
		{
			Dictionary<string, int> widths = new Dictionary<string, int>();
			foreach (DataGridViewColumn col in kTable.Columns)
				widths[col.Name] = col.Width;
			this.kTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
			foreach (DataGridViewColumn col in kTable.Columns)
				col.Width = widths[col.Name];
		}
		#endregion
		#region WinTable Control

		public override void Work_Initialize()
		{
			_sorted = true;  //By default
			_tooltips = null;
			_columns.Clear();
			_colTypes.Clear();
			_data = new List<object[]>();  //first pass
			if (_bsonDocs != null)
			{
				foreach (BsonDocument bDoc in _bsonDocs)
					foreach (string e in bDoc.Names)
						if (!_columns.Contains(e))
						{
							_columns.Add(e);
							_colTypes.Add(bDoc[e].BsonType);
						}
						else
						{
							int iCol = _columns.IndexOf(e);
							// Columns keep the type of the first document that has the field.
							// Later values may differ only as Int32 inside a Double column; any
							// other mix turns the column into String, so typed DataTable columns
							// never reject a value.
							bool similarTypes = (_colTypes[iCol] == bDoc[e].BsonType ||
								_colTypes[iCol] == BsonType.Double && bDoc[e].BsonType == BsonType.Int32);
							if (!similarTypes)
								_colTypes[iCol] = BsonType.String;
						}  //new columns found
			}
		}

		public override void Work_Begin()
		{
			//UI Thread
			if (this.InvokeRequired)
				this.Invoke(new MethodInvoker(Work_Begin));
			else
			{
				pnlFeedback.Visible = true;
				pnlFeedback.Refresh();  //force refresh
				//Save columns if size is unchanged
				if (_size == this.Size)
					SaveUserColumnWidths();
				else
				{
					_colWidths.Clear();
					//Keep track of what this size was for an early cleanup
					_size = this.Size;
				}
				//Clean up
				AddToBin(kTable.DataSource);
				AddToBin(kTable.Columns);
				AddToBin(kTable.Rows);
				// The DataSource is detached before the columns are cleared, so old columns and
				// rows do not stay bound to the previous table.
				kTable.DataSource = null;  //memory leak
				kTable.Columns.Clear();
				//Matching show changed columns
				if (_autoStyle != GetAutoSizePreference())
				{
					_colWidths.Clear();
					_autoStyle = GetAutoSizePreference();
				}
				kTable.AutoSizeColumnsMode = _autoStyle;
				RecycleTheBin();
			}
		}

		public override void DoWork()
		{
			//Sample JSon strings for a first pass
			_tooltips = new Dictionary<int, Dictionary<string, string>>();
			//UI tool calls
			if (this.InvokeRequired)
				this.Invoke(new MethodInvoker(DoWork));
			else
			{
				DataTable t = new DataTable();
				int nCol = 0;
				foreach (string cn in _columns)
				{
					switch (_colTypes[nCol])
					{
						case BsonType.Double: t.Columns.Add(cn, typeof(Double)); break;
						case BsonType.Int32: t.Columns.Add(cn, typeof(Int32)); break;
						case BsonType.Int64: t.Columns.Add(cn, typeof(Int64)); break;
						case BsonType.DateTime: t.Columns.Add(cn, typeof(DateTime)); break;
						default: t.Columns.Add(cn); break;
					}
					++nCol;
				}
				// Added after every field column, so it is always the last column. GetCellBson and
				// the hidden-column step read it at Columns.Count - 1.
				DataColumn dcNo = t.Columns.Add("#", typeof(Int32));
				int docCount = -1;
				foreach (BsonDocument doc in _bsonDocs)
				{
					++docCount;
					object[] row = new object[t.Columns.Count];
					//At the end write in an integer that matches the index position in the data
					int i = 0;
					while (i < t.Columns.Count)  //touch all
						++i;
					// Store the source document's position. After the user sorts, the row index no
					// longer matches _data, but this hidden value still does.
					row[row.Length - 1] = docCount;

					DataRow dRow = t.Rows.Add(row);
					// _data is indexed by document position, and each slot is indexed by DataTable
					// column. Fields a document lacks stay null.
					_data.Add(new object[t.Columns.Count]);
					//Populate
					int iRow = t.Rows.Count - 1;
					using (IEnumerator<string> items = doc.Names.GetEnumerator())
					{
						while (items.MoveNext())
						{
							string key = items.Current;
							BsonValue bData = doc[key];
							//Table data view only handles simple types
							string tooltip = null;
							object oVal = GetCellDisplay(bData, out tooltip);
							if (tooltip != null)
							{
								if (!_tooltips.ContainsKey(iRow))
									_tooltips[iRow] = new Dictionary<string, string>();
								// The tooltip is the field's full JSON, not the shorter tooltip
								// GetCellDisplay returned.
								_tooltips[iRow][key] = bData.ToJson(BsonExtensionMethods.VueJson);
							}
							t.Rows[iRow][key] = oVal;
							//Keep track of where it came from
							nCol = t.Columns.IndexOf(key);
							_data[iRow][nCol] = bData;
						}  //each element
					}
				}  //for each doc
				kTable.DataSource = t;
				//kTable.Columns.Count - 1 is the manufactured column with an integer that matches the _data index for original data
				kTable.Columns[kTable.Columns.Count - 1].Visible = false;  //Was number
				//Fix the local time of bson
				CultureInfo cInfo = new CultureInfo(CultureInfo.CurrentCulture.Name);
				// Copying the long pattern into the short one makes DateTime cells show seconds.
				cInfo.DateTimeFormat.ShortTimePattern = cInfo.DateTimeFormat.LongTimePattern;  //Full time
				for (int iC = 0; iC < t.Columns.Count; ++iC)
					if (t.Columns[iC].DataType == typeof(DateTime))
						kTable.Columns[iC].DefaultCellStyle.FormatProvider = cInfo;

				kTable.SuspendLayout();
				// Freeze the auto-sized widths first, so the saved user widths applied next are
				// not recalculated away.
				ConvertTableStyleToNone();
				LoadUserColumnWidths();
				kTable.ResumeLayout();

				//Assign tooltips that match row/col
				foreach (int rowIndex in _tooltips.Keys)
					foreach (string colName in _tooltips[rowIndex].Keys)
						this.kTable.Rows[rowIndex].Cells[colName].ToolTipText = _tooltips[rowIndex][colName];
				int iDocIndex = 0;
				//Match _data to rows
				foreach (object[] row in _data)
				{
					nCol = 0;
					// Each cell's Tag holds its source BsonValue, or null when the document lacks
					// that field.
					foreach (object cel in row)  //_data items are only values
					{
						//Tag match value for easy access
						this.kTable.Rows[iDocIndex].Cells[nCol].Tag = cel;
						++nCol;
					}
					++iDocIndex;
				}
				_tooltips.Clear();  //For memory
			}
		}

		public override void Work_Finish()
		{
			if (this.InvokeRequired)
				this.Invoke(new MethodInvoker(Work_Finish));
			else
			{
				pnlFeedback.Visible = false;
				pnlFeedback.Refresh();  //force refresh
			}
		}

		object GetCellDisplay(BsonValue bsonVal, out string tooltip)
		{
			tooltip = null;  //Only when inconsistent with actual Bson
			object oVal = null;
			switch (bsonVal.BsonType)
			{
				//Complex types - tooltip, no value set
				case BsonType.Document:
					tooltip = bsonVal.ToJson(BsonExtensionMethods.VueJson);
					// Nested documents show only their element count, e.g. "{ 3 }" for three
					// fields.
					oVal = string.Format("{{ {0} }}", ((bsonVal as BsonDocument).ElementCount));  //Document
					break;
				case BsonType.Array:
					tooltip = bsonVal.ToJson(BsonExtensionMethods.VueJson);
					oVal = MUtil.Bson.DisplayUI(bsonVal);  //primitive array
					break;

				//Adjust UI display when it doesn't match bson
				case BsonType.Symbol:
				case BsonType.String:
					tooltip = bsonVal.AsString;  //full string is the tooltip
					oVal = MUtil.Bson.DisplayUI(bsonVal);
					break;
				case BsonType.Null:
					oVal = "null";
					break;

				//Else matches DataGridView - no value set
				default:
					oVal = MUtil.Bson.DisplayUI(bsonVal);
					break;
			}
			return oVal;
		}

		BsonValue GetCellBson(int iRow, int iCol, out int __doc_index__)
		{
			__doc_index__ = 0;
			// Returns null for rows or columns beyond the grid or beyond _data. Callers treat null
			// as not editable and not a document.
			if (!(iRow < kTable.Rows.Count &&
				iCol < kTable.Columns.Count &&
				iRow < _data.Count))
				return null;

			//Hidden column in first pass {GetCellDisplay in Work_DataSource} has the table index
			__doc_index__ = (int)kTable.Rows[iRow].Cells[kTable.Columns.Count - 1].Value;
			return _data[__doc_index__][iCol] as BsonValue;
		}
		BsonValue GetCellBson(int iRow, int iCol)
		{
			int __doc_index__ = 0;
			return GetCellBson(iRow, iCol, out __doc_index__);
		}

		#endregion
		#region Event MGrid

		private void kTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			//Complex Bson object structures
			//Maximum Bson cell size is 16MB, so this is not simple
			if (CellDoubleClicked != null)
				if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
				{
					int iDoc = 0;
					BsonValue bVal = GetCellBson(e.RowIndex, e.ColumnIndex, out iDoc);
					// Only nested documents open. The Point carries the column index and the
					// document index, not the row index.
					if (bVal != null && bVal.IsBsonDocument)
						CellDoubleClicked(this, new MKeyValue(kTable.Columns[e.ColumnIndex].Name, new Point(e.ColumnIndex, iDoc), bVal.AsBsonDocument));
				}
		}
		private void kTable_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			//Special magnifier icons for Bson complex data types
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				int iDoc = 0;
				BsonValue bVal = GetCellBson(e.RowIndex, e.ColumnIndex, out iDoc);
				if (bVal != null && bVal.IsBsonDocument)
				{
					var rc = e.CellBounds;
					// The magnifier sits 10 px from the cell's right edge, vertically near the
					// middle.
					int x = rc.X + rc.Width - 10;
					rc = e.CellBounds;
					int y = rc.Y + rc.Height / 2 - 2;
					e.Graphics.DrawImage(icons.Images[0], new Point(x, y));
				}  //Bson document - complex data type
			}
		}

		private void kTable_Sorted(object sender, EventArgs e) { _sorted = true; }

		private void kTable_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
		}
		#endregion
		#region Bson Editting

		public Exception EditError { get; set; }

		private void kTable_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// Cells are editable only while a host listens to save the change.
			if (RequestSaveValue == null)
				e.Cancel = true;
			else
			{
				//Find the original cell value
				BsonValue bVal = GetCellBson(e.RowIndex, e.ColumnIndex);
				if (bVal == null)
					e.Cancel = true;
				else if (bVal.IsBsonArray || bVal.IsBsonDocument || bVal.IsBsonBinaryData || bVal.IsBsonNull)
					e.Cancel = true;
				else
				{
					//String Edit
					_origEditValue = kTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					_editing = true;
					_dataErrorValue = null;
				}
			}
		}

		private void kTable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			_editControl = e.Control;
		}

		private void kTable_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			/// Give the the DataError a chance to resolve the Edit - on Convert Error exception
			/// 
			if (e.Context == DataGridViewDataErrorContexts.Commit)
			{
				BsonValue bVal = GetCellBson(e.RowIndex, e.ColumnIndex);
				MBsonData mVal = new MBsonData(bVal);
				///Hack to get an input value from the editing control
				string sAttempted = _editControl.Text;
				BsonValue outVal = null;
				if (mVal.AcceptsValue(sAttempted, out outVal))
				{
					// Blank input is accepted with outVal null: the edit is cancelled and the old
					// value stays.
					if (outVal == null)
					{
						e.ThrowException = false;
						kTable.CancelEdit();
						return;
					}
					// Read in CellValueChanged in place of the converted cell value.
					_dataErrorValue = sAttempted;
					///Acceptable changes for UI :(
					_editControl.Text = GetCellDisplay(outVal, out sAttempted).ToString();
					e.ThrowException = false;
					bool eedit = kTable.EndEdit();
				}
				else
				{
					new WinMessage("String value was not valid for Bson Type: " + bVal.BsonType.ToString(), e.Exception).ShowDialog(this);
					bool cedit = kTable.CancelEdit();
				}
			}
			else
			{
				new WinMessage(e.Exception).ShowDialog(this);
				bool cedit = kTable.CancelEdit();
			}
		}


		/// <summary>
		/// Fires on EndEdit (return to display mode)
		/// </summary>
		private void kTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_editing)
			{
				int iDocIndex = 0;
				//DataError
				string sAttempted = _dataErrorValue != null ? _dataErrorValue.ToString() : kTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
				//Value is not as it was
				if (!sAttempted.Equals(_origEditValue))
				{
					BsonValue bVal = GetCellBson(e.RowIndex, e.ColumnIndex, out iDocIndex);
					BsonValue outVal = null;
					MBsonData mVal = new MBsonData(bVal);
					if (!mVal.AcceptsValue(sAttempted, out outVal))
					{
						new WinMessage("String value was not valid for Bson Type: " + bVal.BsonType.ToString()).ShowDialog(this);
						_editing = false;
						kTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _origEditValue;
					}
					else
					{
						//WARNING: The System.Exception is always {e.Exception.Data} for acceptable values
						//   The problem is that the type is not resolved to the editing UI
						//   AVOID: using e.ThrowException = true.  It means re-write all UI code
						EditError = null;
						if (RequestSaveValue != null)
							RequestSaveValue(kTable, new MKeyValue(iDocIndex.ToString(),
								kTable.Columns[e.ColumnIndex].Name, outVal));
						if (EditError != null)
						{
							new WinMessage("Save Failed: ", EditError).ShowDialog(this);
							_editing = false;
							// On a failed save the cell returns to its old value, and _data keeps
							// the old BsonValue.
							kTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _origEditValue;
						}
						else
						{
							// Update the cached BsonValue by document index, so later edits,
							// double-clicks and painting see the saved value.
							_data[iDocIndex][e.ColumnIndex] = outVal;
							// Cleared before the display value is written back. That write raises
							// CellValueChanged again, and this way it does not trigger a second
							// save.
							_editing = false;
							//Display Values
							string tooltip = null;
							kTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = GetCellDisplay(outVal, out tooltip);
						}
					}
				}
			}
		}
		private void kTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
		}
		#endregion
	}
}
