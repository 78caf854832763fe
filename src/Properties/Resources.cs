// Strings of the program and blank placeholder images.
using System.Drawing;

namespace RenmeTo.Properties
{
	/// <summary>
	/// The format strings carry {0} and {1} placeholders, so whoever formats them must pass a
	/// matching number of arguments. The rest are plain texts.
	/// </summary>
	static class Resources
	{
		public const string tvFormatCrumbInt = "[{0}]";
		public const string tvAddSizeHint = " ({0} items)";
		public const string tvAddJsonHint = " {...}";
		public const string tlType_Type = "Type";
		public const string tlType_Table = "Table";
		public const string CMapLabelFormatReplaceIn = "Replace in database";
		public const string CMapLabelFormatInline = "Inline";
		public const string CMapLabelFormatMerge = "Merge";
		public const string CMapLabelFormatReplace = "Replace";
		/// <summary>
		/// These are the default JavaScript bodies. With this map emitting 1 per document and the
		/// reduce below summing, three values [1,1,1] for one key reduce to 3.
		/// </summary>
		public const string MapDefaultCode = "function () {\r\n\temit(this._id, 1);\r\n}";
		public const string ReduceDefaultCode = "function (key, values) {\r\n\tvar sum = 0;\r\n\tvalues.forEach(function (v) { sum += v; });\r\n\treturn sum;\r\n}";
		public const string FinalizeDefaultCode = "function (key, value) {\r\n\treturn value;\r\n}";
		/// <summary>
		/// This starts count at 0 when it is unset and adds one per document, so a group of three
		/// documents ends with count 3.
		/// </summary>
		public const string GroupReduceCode = "function (cur, result) {\r\n\tresult.count = (result.count || 0) + 1;\r\n}";
		public const string GroupFinalizeCode = "function (result) {\r\n\treturn result;\r\n}";
		public const string DefaultStoredFunctionCode = "function () {\r\n\treturn null;\r\n}";
		public const string ERR_DOCUMENT_TEXT = "Enter the query document of the documents to remove.";
		/// <summary>
		/// The two placeholders follow the sentence with no separator, so callers supply any
		/// spacing or newline in the arguments.
		/// </summary>
		public const string ERR_NOT_JSON = "The query document is not valid JSON.{0}{1}";
		public const string HIST_REMOVE_SHOW = "db.CollectionName.find({0})";
		public const string InvalidFind = "The find document is not valid.";
		public const string InvalidCountQuery = "The count query is not valid.";
		public const string InvalidFindQuery = "The find query is not valid.";
		public const string InvalidUpdateDoc = "The update document is not valid.";
		public const string AUpdDocRequireSingleOp = "The update document must hold exactly one update operation.";
		public const string CmdFindFetch = "db.{0}.find({1})";
		public const string CmdFindLastErrUpdDoc = "db.getLastErrorObj()";
		public const string CouldNotFetchUpdatedDocs = "Could not fetch the updated documents.";
		public const string UpdCommandFailed = "The update command failed.";

		/// <summary>
		/// Each read builds a new 16x16 bitmap, so every image property hands out a distinct object
		/// that its user owns and may dispose.
		/// </summary>
		static Bitmap Blank => new Bitmap(16, 16);
		public static Bitmap registry => Blank;
		public static Bitmap toolbar_add => Blank;
		public static Bitmap toolbar_edit => Blank;
		public static Bitmap toolbar_remove => Blank;
		public static Bitmap action_editbutton => Blank;
		public static Bitmap tools_add_database => Blank;
		public static Bitmap tools_delete_database => Blank;
	}
}
