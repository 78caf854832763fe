using System;

namespace RenmeTo
{
	/// <summary>
	/// Represent key value pairs
	/// </summary>
	public class MKeyValue
	{
		public MKeyValue(string key, object value)
			: this(key, value, null)
		{
		}
		public MKeyValue(string key, object value, object tag)
		{
			this.Key = key;
			this.Value = value;
			this.Tag = tag;
		}

		private string key;

		#region Public Properties

		/// <summary>
		/// Item's key, think of it as a display text if doing UI stuff
		/// </summary>
		public string Key
		{
			get { return key; }
			set { key = value; }
		}

		private object value;

		/// <summary>
		/// Item's value
		/// </summary>
		public object Value
		{
			get { return this.value; }
			set { this.value = value; }
		}
		private object tag;

		/// <summary>
		/// This is another properties to store whatever value is required
		/// Beware when using UI for binding, always use one of the key/value pair
		/// (because the primary value is the key)
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
		#endregion
		/// <summary>
		/// List controls display this text, so the Key doubles as the caption.
		/// </summary>
		public override string ToString()
		{
			return this.Key;
		}
		/// <summary>
		/// Check whether two instance of this class are the same/equal
		/// </summary>
		/// <param name="another"></param>
		/// <returns></returns>
		public bool IsEqual(MKeyValue another)
		{
			if (another == null) return false;
			if (this.Key == another.Key && object.Equals(this.Tag, another.Tag) && object.Equals(this.Value, another.Value))
				return true;
			return false;
		}
		/// <summary>
		/// Throws if any item has a null Value, since Equals is called on it. FindByValueString
		/// skips such items instead.
		/// </summary>
		public static MKeyValue FindByValue(object value, MKeyValue[] items)
		{
			foreach (var kv in items)
			{
				if (kv.Value.Equals(value)) { return kv; }
			}
			return null;
		}
        /// <summary>
        /// Matches on ToString text. For example, a Value of 5 matches "5", and the first match in
        /// array order is returned.
        /// </summary>
        public static MKeyValue FindByValueString(string valString, MKeyValue[] items)
        {
            foreach (var kv in items)
            {
                if (kv.Value != null &&
                    kv.Value.ToString().Equals(valString))
                {
                    return kv;
                }
            }
            return null;
        }
        public delegate void KeyValueHandler(object source, MKeyValue item);

	}// KeyValue
}
