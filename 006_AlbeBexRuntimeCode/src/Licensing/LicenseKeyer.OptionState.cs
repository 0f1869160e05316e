namespace AlbeBex.Runtime.Code.Licensing {
	public sealed partial class LicenseKeyer {
		/// <summary>
		/// Option numbers for SetOption and OptionIsActivated (bit positions in the options of a
		/// licence key). The product's numbers are not known: these are distinct ones chosen above
		/// the bits FeatureOption uses (0 to 2).
		/// </summary>
		public static class OptionState {
			public const int Activate = 3;
			public const int PCIDCheck = 4;
			public const int Website = 5;
		}
	}
}
