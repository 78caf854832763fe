/*
 * Duplicates a collection within its own database. The name field starts as the collection name
 * plus "_copy". Run checks the name against the database's collections, then copies the documents
 * with WinCopy.Copy, using one connection as both source and target.
 */
using System;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
	// Copies a collection under a new name in the same database.
	public class WinDuplicate : WinDialog
	{
		public KryptonTextBox DupName = new KryptonTextBox();

		public WinDuplicate() : base("Duplicate Collection") { Add("New name:", DupName); }

		protected override void OnLoad(EventArgs e)
		{
			DupName.Text = Collection + "_copy";
			base.OnLoad(e);
		}

		protected override bool Run()
		{
			using (var m = new MMongo(Connection, Duration.Long).Open())
			{
				string err;
				// A rejected name throws here. WinDialog catches the exception, shows it in an
				// error box, and keeps this dialog open so the name can be edited.
				if (!m.Collections.IsValidNew(DupName.Text, m.Collections.GetAll(Database), out err))
					throw new Exception(err);
				WinCopy.Copy(m, Database, Collection, m, Database, DupName.Text);
			}
			return true;
		}
	}
}
