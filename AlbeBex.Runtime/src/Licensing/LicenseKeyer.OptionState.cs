namespace AlbeBex.Runtime.Code.Licensing {
	public sealed partial class LicenseKeyer {
		/// <summary>
		/// Option numbers for SetOption and OptionIsActivated (bit positions in the options of a
		/// licence key). The product's numbers are not known: these are distinct ones chosen apart
		/// from the FeatureOption values 1, 2, 4, the bit positions OptionIsActivated reads for them.
		/// </summary>
		public static class OptionState {
			public const int Activate = 3;
			public const int PCIDCheck = 5;
			public const int Website = 6;
		}
	}
}
