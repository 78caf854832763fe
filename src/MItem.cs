/*
 * Wraps a display name with an arbitrary value and a second tag object, and turns the item into
 * WinForms tree nodes or Krypton breadcrumb items whose Tag refers back to the item. The name
 * string is both the ToString result and the visible text of each produced node, so changing Name
 * later does not update nodes already created.
 */
using System.Windows.Forms;

namespace RenmeTo
{
    sealed class MItem
    {
        protected string _name;
        protected object _value;
        protected object _tag1;

        #region Constructors
        /// <summary>
        /// Every constructor stores name.ToString(), so name must not be null; Name then holds that
        /// text rather than the original object.
        /// </summary>
        public MItem(object name)
        {
            _name = name.ToString();
        }

        public MItem(object name, object value)
        {
            _name = name.ToString();
            _value = value;
        }

        public MItem(object name, object value, object tag1)
        {
            _name = name.ToString();
            _value = value;
            _tag1 = tag1;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public object Tag
        {
            get { return _tag1; }
            set { _tag1 = value; }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// The node's Tag holds this item, so the MItem, with its Value and Tag, can be recovered
        /// from the node.
        /// </summary>
        public TreeNode ToTreeNode()
        {
            TreeNode tn = new TreeNode(_name);
            tn.Tag = this;
            return tn;
        }

        /// <summary>
        /// Adds one level only: each child is converted with the parameterless overload and becomes
        /// a leaf node under this one.
        /// </summary>
        public TreeNode ToTreeNode(MItem[] children)
        {
            TreeNode me = ToTreeNode();
            foreach (MItem mi in children)
                me.Nodes.Add(mi.ToTreeNode());

            return me;
        }

        /// <summary>
        /// Like ToTreeNode, the crumb shows Name as its text and carries this item in Tag.
        /// </summary>
        public ComponentFactory.Krypton.Toolkit.KryptonBreadCrumbItem ToBreakCrumb()
        {
            ComponentFactory.Krypton.Toolkit.KryptonBreadCrumbItem bCrumb
                = new ComponentFactory.Krypton.Toolkit.KryptonBreadCrumbItem(this.Name);
            bCrumb.Tag = this;

            return bCrumb;
        }
        #endregion
    }
}
