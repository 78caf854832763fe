/*
 * Base for a named source item, such as a table, that is shown as a DevExpress tree node, can be
 * checked and given a new name, and writes its data from a reader row into a BSON document through
 * BuildDocument.
 */
using System.Data.Common;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RenmeTo.Properties;
using MongoDB.Bson;

namespace RenmeTo
{
	abstract class MStored : IMConnected, IMDatabase
	{
		private DatabaseItem _type;
		private string _name;
		private string _newName;
		private string _db;
		private MConnection _conn;

		protected MStored(){}

		public abstract void BuildDocument(ref BsonDocument doc, DbDataReader read);

		public DatabaseItem DBType
		{ get { return (_type); } protected set { _type = value; } }

		public string Name
		{ get { return (_name); } set { _name = value; } }

		public string NewName
		{ get { return (_newName); } set { _newName = value; } }

		public bool Checked { get; set; }

		public override string ToString() { return Name; }

		public string Database { get { return (_db); } set { _db = value; } }

		public MConnection Connection { get { return _conn; } set { _conn = value; } }

		public TreeListNode AddToGrid(TreeList grid, TreeListNode parent, bool addKids)
		{
			// The row's cells come from TreeData and the node's Tag holds this object, so a node
			// leads back to its item; children are added only when addKids is set.
			TreeListNode added = grid.AppendNode(TreeData(), parent);
			added.Tag = this;
			if (addKids) AddChildren(grid, added);
			return added;
		}

		protected virtual void AddChildren(TreeList grid, TreeListNode parent) { }

		protected virtual object[] TreeData()
		{
			object[] data = new object[3];
			data[0] = Name;
			data[1] = Resources.tlType_Type;
			data[2] = NewName;
			return (data);
		}
	}
}
