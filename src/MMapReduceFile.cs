/*
 * Holds the texts of a map/reduce job: the map, reduce and finalize scripts, the find, where and
 * sort conditions, a limit, and output settings. It reads and writes them as XML under a
 * "MapReduce" root. Each text property is kept out of the XML directly and is written through a
 * paired XmlNode[] property, so the text is wrapped in one CDATA section. SaveTo writes this
 * object to a file. LoadFrom(path) reads a file into a new instance and copies its values onto
 * this one, and CopyTo pushes the same values into another IMMapReduce.
 */
using System;
using System.Xml.Serialization;

namespace RenmeTo
{
	[XmlRootAttribute("MapReduce")]
	public class MMapReduceFile : IMMapReduce
	{
		public MMapReduceFile()
		{
		}

		#region Private
		/// <summary>
		/// Builds the one-element array the serializer writes as an element's content. The
		/// throwaway XmlDocument is only there to create the CDATA node.
		/// </summary>
		private System.Xml.XmlNode[] ToCData(string content)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			System.Xml.XmlNode[] xn = new System.Xml.XmlNode[1];
			xn[0] = doc.CreateCDataSection(content);
			return xn;
		}
		/// <summary>
		/// Reverses ToCData. A missing element gives null. An element must hold exactly one node,
		/// and that node must be a CDATA section, or this throws.
		/// </summary>
		private string FromCData(System.Xml.XmlNode[] cData)
		{
			if (cData == null) return null;
			if (cData.Length != 1) throw new Exception("cData not valid");
			System.Xml.XmlCDataSection ccc = cData[0] as System.Xml.XmlCDataSection;
			if (ccc == null) throw new Exception("cData is not type of " + cData[0].GetType());
			return ccc.Data;
		}
		#endregion
		#region IMMapReduce Members

		private string mapCode;

		[XmlIgnore]
		public string MapCode
		{
			get { return mapCode; }
			set { mapCode = value; }
		}
		/// <summary>
		/// Serializer-only view of MapCode. The getter builds a new CDATA node on each read, and
		/// the setter decodes whatever the reader found under the MapJS element.
		/// </summary>
		[XmlElement("MapJS")]
		public System.Xml.XmlNode[] _Map
		{
			get { return ToCData(MapCode); }
			set { MapCode = FromCData(value); }
		}

		private string reduceCode;

		[XmlIgnore]
		public string ReduceCode
		{
			get { return reduceCode; }
			set { reduceCode = value; }
		}
		[XmlElement("ReduceJS")]
		public System.Xml.XmlNode[] _Reduce
		{
			get { return ToCData(ReduceCode); }
			set { ReduceCode = FromCData(value); }
		}

		private string finalizeCode;

		[XmlIgnore]
		public string FinalizeCode
		{
			get { return finalizeCode; }
			set { finalizeCode = value; }
		}
		[XmlElement("FinalizeJS")]
		public System.Xml.XmlNode[] _Finalize
		{
			get { return ToCData(FinalizeCode); }
			set { FinalizeCode = FromCData(value); }
		}

		private string conditionFind;

		[XmlIgnore]
		public string ConditionFind
		{
			get { return conditionFind; }
			set { conditionFind = value; }
		}
		[XmlElement("FindJSON")]
		public System.Xml.XmlNode[] _Find
		{
			get { return ToCData(ConditionFind); }
			set { ConditionFind = FromCData(value); }
		}	
	
		private string conditionWhere;

		[XmlIgnore]
		public string ConditionWhere
		{
			get { return conditionWhere; }
			set { conditionWhere = value; }
		}
		[XmlElement("WhereJS")]
		public System.Xml.XmlNode[] _Where
		{
			get { return ToCData(ConditionWhere); }
			set { ConditionWhere = FromCData(value); }
		}

		private string conditionSort;

		[XmlIgnore]
		public string ConditionSort
		{
			get { return conditionSort; }
			set { conditionSort = value; }
		}
		[XmlElement("SortJSON")]
		public System.Xml.XmlNode[] _Sort
		{
			get { return ToCData(ConditionSort); }
			set { ConditionSort = FromCData(value); }
		}

		/// <summary>
		/// Written as an attribute, so it is always present in the XML and is 0 unless set.
		/// </summary>
		private int conditionLimit;

		[XmlAttribute("Limit")]
		public int ConditionLimit
		{
			get { return conditionLimit; }
			set { conditionLimit = value; }
		}

		[XmlAttribute("KeepTemp")]
		public bool KeepTemp { get; set; }

		private string outValue;

		[XmlAttribute("Out")]
		public string Out
		{
			get { return outValue; }
			set { outValue = value; }
		}

		private string format;

		[XmlAttribute("Format")]
		public string Format
		{
			get { return format; }
			set { format = value; }
		}

		/// <summary>
		/// Copies all ten values across in the same order that CopyTo writes them. LoadFrom(path)
		/// relies on it to move a freshly read file onto this object.
		/// </summary>
		public void LoadFrom(IMMapReduce source)
		{
			this.MapCode = source.MapCode;
			this.ReduceCode = source.ReduceCode;
			this.FinalizeCode = source.FinalizeCode;
			this.ConditionFind = source.ConditionFind;
			this.ConditionWhere = source.ConditionWhere;
			this.ConditionSort = source.ConditionSort;
			this.ConditionLimit = source.ConditionLimit;
			this.KeepTemp = source.KeepTemp;
			this.Out = source.Out;
			this.Format = source.Format;
		}

		#endregion

		/// <summary>
		/// FileMode.Create overwrites an existing file. FileShare.None blocks other readers until
		/// the stream is closed.
		/// </summary>
		public void SaveTo(string filepath)
		{
			var rt = new System.IO.FileInfo(filepath);
			var xs = new XmlSerializer(this.GetType());

			var xsw = rt.Open(System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
			xs.Serialize(xsw, this);
			xsw.Close();
		}

		public void LoadFrom(string filepath)
		{
			var rt = new System.IO.FileInfo(filepath);
			var xs = new XmlSerializer(this.GetType());

			var xsr = rt.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
			// DTDs are refused and no resolver is set, so the file's markup cannot pull in outside
			// content.
			var settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null };
			var xr = System.Xml.XmlReader.Create(xsr, settings);
			// Reads into a separate object, so this instance keeps its identity and only its
			// values change.
			var nm = (MMapReduceFile)xs.Deserialize(xr);
			xr.Close();
			xsr.Close();

			this.LoadFrom(nm);
		}


		public void CopyTo(IMMapReduce destination)
		{
			destination.MapCode = this.MapCode;
			destination.ReduceCode = this.ReduceCode;
			destination.FinalizeCode = this.FinalizeCode;
			destination.ConditionFind = this.ConditionFind;
			destination.ConditionWhere = this.ConditionWhere;
			destination.ConditionSort= this.ConditionSort;
			destination.ConditionLimit = this.ConditionLimit;
			destination.KeepTemp = this.KeepTemp;
			destination.Out = this.Out;
			destination.Format = this.Format;
		}
	}
}
