/*
 * Holds the BSON value behind one tree node together with the row of cells shown for it: key,
 * value and type, stored in _items by TreeItem index. The crumb key is the node's name or array
 * index in its parent, and Crumbs gathers these from the top down to a node, giving the crumb
 * array form UnsetKey takes. SetData and SetCrumbKey change the value or key and write the change
 * into the parent's document or array, so the cached document stays in step with the tree.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RenmeTo.Properties;
using MongoDB.Bson;

namespace RenmeTo
{
	public class MTreeData : MBsonData
	{
		private object _crumbKey;
		private object[] _items;
		private TreeItem _itemType;

		private MTreeData(BsonValue data) : base(data)
		{
			_crumbKey = null;
			_items = null;
			// One slot per TreeItem value below Total; CrumbKey and AddSuffixToKey fill the key
			// slot, SetData the value and type slots.
			_items = new object[(int)TreeItem.Total];
			ItemType = TreeItem.None;
		}
		public MTreeData(IMTreeView tree, int index, BsonValue data)
			: this(data)
		{
			CrumbKey = index;
			// Runs after the key is set and reads _data, which the base constructor has already
			// stored.
			AddSuffixToKey(tree);
			SetData(data, null);
		}
		public MTreeData(IMTreeView tree, string key, BsonValue data)
			: this(data)
		{
			CrumbKey = key;
			AddSuffixToKey(tree);
			SetData(data, null);
		}

		private string GetBsonType()
		{
			if (_data.BsonType == BsonType.Binary)
			{
				BsonBinaryData bin = _data.AsBsonBinaryData;
				// Example: subtype 4 shows as "Binary (subtype 4 [0x04])".
				return string.Format("{0} (subtype {1} [0x{1:x2}])", BsonType.Binary, (int)bin.SubType, bin.SubType);
			}
			return _data.BsonType.ToString();
		}

		private void AddSuffixToKey(IMTreeView tree)
		{
			if (_data != null)
			{
				// This replaces the key text CrumbKey wrote, so an int key gets the resource
				// format and hints are appended to fresh text each time.
				if (_crumbKey is System.Int32)
				{
					_items[(int)TreeItem.Key] = string.Format(Resources.tvFormatCrumbInt, _crumbKey);
				}
				else if (_crumbKey is string)
				{
					_items[(int)TreeItem.Key] = _crumbKey.ToString();
				}
				if (_data.BsonType == BsonType.Array)
				{
					if (tree.ArrayHints)
					{
						// Example: a three-element array under "tags" gets the size hint for 3
						// appended.
						_items[(int)TreeItem.Key] += string.Format(Resources.tvAddSizeHint, _data.AsBsonArray.Count);
					}
				}
				else if (_data.BsonType == BsonType.Document)
				{
					if (tree.JsonHints)
					{
						_items[(int)TreeItem.Key] += Resources.tvAddJsonHint;
					}
				}
			}
		}

		public TreeItem ItemType
		{
			get { return (_itemType); }
			private set { _itemType = value; }
		}

		public object CrumbKey
		{
			get { return (_crumbKey); }
			private set
			{
				// An int makes the node an array item, a string a named key; anything else clears
				// the key.
				if (value is System.Int32)
				{
					_crumbKey = value;
					ItemType = TreeItem.ArrayItem;
					_items[(int)TreeItem.Key] = value.ToString();
				}
				else if (value is string)
				{
					_crumbKey = value;
					ItemType = TreeItem.Key;
					_items[(int)TreeItem.Key] = value.ToString();
				}
				else
				{
					_crumbKey = null;
					ItemType = TreeItem.None;
					_items[(int)TreeItem.Key] = "";
				}
			}
		}

		/// <summary>
		/// Replaces the crumb key with a new one and update the BsonDocument of the parent.
		/// </summary>
		/// <param name="newKey">The new key.</param>
		/// <param name="parent">The parent.</param>
		public void SetCrumbKey(string newKey, MBsonData parent, IMTreeView tree)
		{
			if (!parent.Data.IsBsonDocument) throw new Exception("Can't remove element from non-document");
			BsonDocument doc = parent.Data.AsBsonDocument;
			// The old key goes before the new one is added, so renaming to the same name works,
			// and the element ends up last in the parent document.
			doc.Remove(CrumbKey.ToString());
			doc = doc.Add(newKey, _data);
			CrumbKey = newKey;
			AddSuffixToKey(tree);
		}

		public void SetData(BsonValue data, MBsonData parent)
		{
			_data = data;

			switch (_data.BsonType)
			{
				case BsonType.Document:
				case BsonType.Array:
					// Values that are BSON documents are handled by child nodes,
					// we need a value to mark the container for sortability though
					_items[(int)TreeItem.Value] = "";
					break;
				default:
					_items[(int)TreeItem.Value] = MUtil.Bson.DisplayUI(_data);
					break;
			}
			_items[(int)TreeItem.Type] = GetBsonType();

			if (parent != null)
			{
				// Writes the value into the parent so it matches the tree; an array parent needs
				// an int crumb key for the cast.
				switch (parent.Data.BsonType)
				{
					case BsonType.Document:
						(parent.Data.AsBsonDocument)[CrumbKey.ToString()] = _data;
						break;
					case BsonType.Array:
						(parent.Data.AsBsonArray)[(int)CrumbKey] = _data;
						break;
					default:
						throw new Exception("Unkown parent type "+ parent.Data.BsonType +" for tree node data");
				}
			}
		}

		public object[] ToArray()
		{
			// The same array is returned, not a copy, so later changes here show through to
			// whoever holds it.
			return (_items);
		}

		public static TreeListNode RootNode(TreeListNode treeNode)
		{
			TreeListNode root = treeNode;
			while (root.Level > 0) root = root.ParentNode;
			return (root);
		}

		public static object[] Crumbs(TreeListNode node)
		{
			System.Collections.Generic.List<object> crumbs = new System.Collections.Generic.List<object>();
			// Stops before level 0, so the root's own key is not in the path. Example: item 3 of
			// array "tags", at level 2, gives { "tags", 3 }.
			while (node.Level > 0)
			{
				crumbs.Add((node.Tag as MTreeData).CrumbKey);
				node = node.ParentNode;
			}
			crumbs.Reverse();
			return (crumbs.ToArray());
		}
	}
}
