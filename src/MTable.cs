/*
 * A source table that keeps its field list, shows itself with its fields in the tree, and builds a
 * BSON document from a reader row out of the checked fields. Subclasses load the fields, run the
 * import and raise DocumentImported.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RenmeTo.Properties;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
	abstract class MTable : MStored
	{
		private object _tag;
		private List<MField> _fields;

		public MTable(string db, string table)
		{
			Database = db;
			Name = table;
			DBType = DatabaseItem.Table;
		}

		public List<MField> Fields
		{ get { return (_fields); } protected set { _fields = value; } }

		public virtual int GetNumRecords()
		{
			MDatabase db = MDatabase.Create(Connection);
			// Only the PostgreSQL tables use this count, so the name is quoted as PostgreSQL does. A
			// failed query has shown its error already and counts 0.
			System.Data.DataTable result = db.Query(Database, string.Format("select count(*) as cnt from {0}", MPostgreTable.QuoteName(Name)));
			// Rows[0][0] is the single count the query returns.
			return result == null ? 0 : Convert.ToInt32(result.Rows[0][0]);
		}
		public bool FieldsChecked
		{
			get
			{
				bool isChecked = false;
				// True as soon as one field is checked; with no checked field the table has
				// nothing to import.
				foreach (MField f in Fields)
				{
					if (f.Checked)
					{
						isChecked = true;
						break;
					}
				}
				return (isChecked);
			}
		}

		public abstract void LoadFields();
		public abstract long ImportTo(MConnection mongoCon, string dbname);
		public abstract event EventHandler DocumentImported;

		protected override void AddChildren(TreeList grid, TreeListNode parent)
		{
			if (Fields != null)
			{
				foreach (MField f in Fields)
				{
					TreeListNode added = f.AddToGrid(grid, parent, false);
				}
			}
		}

		protected override object[] TreeData()
		{
			// Four cells are made for the table row; the fourth stays null.
			object[] data = new object[4];
			data[0] = Name;
			data[1] = Resources.tlType_Table;
			data[2] = NewName;
			return (data);
		}

		public override void BuildDocument(ref BsonDocument doc, DbDataReader reader)
		{
			// i is declared outside the loop so the catch can name the column whose field failed;
			// unchecked fields are skipped and add nothing to doc.
			int i = 0;
			try
			{
				if (Fields != null)
				{
					for (i = 0; i < Fields.Count; i++)
					{
						MField f = Fields[i];
						if (f.Checked)
						{ // Use the field
							f.BuildDocument(ref doc, reader);
						}
					}
				}
			}
			catch(Exception x)
			{
				throw new Exception("Unable to build BSON for column "+ Fields[i].Name, x);
			}
		}
	}
}
