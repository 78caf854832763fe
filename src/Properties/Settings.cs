// User settings of the program, user scope, kept per user by the default settings provider.
using System.Configuration;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace RenmeTo.Properties
{
	/// <summary>
	/// Each property reads and writes the settings indexer under its own name. The property name is
	/// therefore the stored key, and renaming a property loses its saved value.
	/// </summary>
	sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// This is the one shared instance, created once and passed through Synchronized so that
		/// access from several threads is serialized.
		/// </summary>
		public static Settings Default { get; } = (Settings)Synchronized(new Settings());

		/// <summary>
		/// CallerMemberName fills n with the calling property's name, so App_Skin's getter reads
		/// this["App_Skin"] and casts it to int.
		/// </summary>
		T Get<T>([CallerMemberName] string n = null) => (T)this[n];
		void Set(object v, [CallerMemberName] string n = null) => this[n] = v;

		public override void Save()
		{
			// Mono writes the settings still at their defaults as empty values: set each one first.
			foreach (SettingsProperty p in Properties) this[p.Name] = this[p.Name];
			// The base save runs only after the loop, so every property already holds an
			// explicitly assigned value when it is written.
			base.Save();
		}

		/// <summary>
		/// The provider converts each DefaultSettingValue string to the property's type on first
		/// read: "0" becomes int 0 and "True" becomes bool true.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("0")]
		public int App_Skin { get => Get<int>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool App_MDI_RecycleWindows { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("0")]
		public int Views_Default { get => Get<int>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Views_UseLocalTimeZone { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Views_Binary2Guid { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("0")]
		public int TableView_ColumnSizing { get => Get<int>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool FindView_DoIntialFind { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool FindView_AutoExplain { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool Startup_ShowConnections { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("True")]
		public bool DBXplore_AutoExpandConn { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool GridFS_FileSizeLong { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool GridFS_ChunkSizeLong { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("")]
		public string GridFS_AdditionalKeys { get => Get<string>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("False")]
		public bool GridFS_ExposeCollections { get => Get<bool>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("_")]
		public string GridFS_ValidChar { get => Get<string>(); set => Set(value); }
		/// <summary>
		/// The Color converter parses "SteelBlue" as a named colour. The chart dialog reads this
		/// value as the chart's first colour.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("SteelBlue")]
		public Color Viz_Color1 { get => Get<Color>(); set => Set(value); }
		/// <summary>
		/// The Point and Size converters parse "0, 0" as X=0, Y=0 and as Width=0, Height=0.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("0, 0")]
		public Point Window_Location { get => Get<Point>(); set => Set(value); }
		[UserScopedSetting, DefaultSettingValue("0, 0")]
		public Size Window_Size { get => Get<Size>(); set => Set(value); }
	}
}
