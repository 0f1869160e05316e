/*
 * Builds and checks dash-separated license keys from a license name, a machine ID, an application
 * number, option bits and a numeric value. Numbers become text through a 35-symbol positional code
 * in ConvertNumberToText and are read back by ConvTextToNo; the two symbol tables are exact
 * inverses. A key is checked by regenerating it from the stored fields, first with the machine ID
 * from the local system volume serial and then with a fixed universal ID, and comparing the
 * results. Initialize or the Set methods must run before GetLicenseString or IsLicenseNumberValid,
 * since those read only instance fields.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace AlbeBex.Runtime.Code.Licensing {
	public sealed partial class LicenseKeyer {
		/// <summary>
		/// Machine ID used in key generation, set from the volume serial by Initialize or from text
		/// by SetPCID.
		/// </summary>
		private int _pcidNumeric;
		private string _licenseName;
		private string _licenseNo;
		/// <summary>
		/// Bit set tested by OptionIsActivated, filled from a key by SetLicenseNo or directly by
		/// SetOptions and SetOption.
		/// </summary>
		private int _options;
		private int _numericValue;



		public int NumericValue {
			get { return _numericValue; }
			set { _numericValue = value; }
		}


		/// <summary>
		/// Six-symbol text form of CurrentPCIDNumeric, which is the form SetPCID parses back.
		/// </summary>
		public static string CurrentPCID {
			get {
				return ConvertNumberToText(CurrentPCIDNumeric);
			}
		}



		public static string UniversalPCID {
			get {
				return ConvertNumberToText(UniversalPCIDNumeric);
			}
		}


		[DllImport("kernel32.dll")]
		static extern int GetVolumeInformation(
			string pathName,
			StringBuilder volumeNameBuffer,
			[MarshalAs(UnmanagedType.U4)] int volumeNameSize,
			[MarshalAs(UnmanagedType.U4)] ref uint volumeSerialNumber,
			[MarshalAs(UnmanagedType.U4)] ref uint maximumComponentLength,
			[MarshalAs(UnmanagedType.U4)] ref uint fileSystemFlags,
			StringBuilder fileSystemNameBuffer,
			[MarshalAs(UnmanagedType.U4)] int fileSystemNameSize);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, ThrowOnUnmappableChar = true)]
		static extern int GetWindowsDirectory(StringBuilder sb, int maxChars);

		/// <summary>
		/// Takes the first three characters of the Windows directory as a drive root path and reads
		/// that volume's serial number. Neither call's return value is checked, and the serial
		/// starts at 0.
		/// </summary>
		public static int CurrentPCIDNumeric {
			get {
				StringBuilder builder = new StringBuilder(1000);
				GetWindowsDirectory(builder, 1000);
				string driveName = builder.ToString().Substring(0, 3);

				StringBuilder volumeNameBuffer = new StringBuilder(1000);
				StringBuilder fileSystemNameBuffer = new StringBuilder(1000);

				uint volumeSerialNumber = 0;
				uint maxComponentLength = 0;
				uint fileSystemFlags = 0;

				GetVolumeInformation(driveName, volumeNameBuffer, 1000, ref volumeSerialNumber,
					ref maxComponentLength, ref fileSystemFlags, fileSystemNameBuffer, 1000);

				// 1838265625 equals 35^6, so the remainder fits the six symbols CurrentPCID emits
				// and stays below int.MaxValue for the cast.
				return (int)(volumeSerialNumber % 1838265625);
			}
		}

		public static int UniversalPCIDNumeric {
			get {
				return 1228055365;
			}
		}

		/// <summary>
		/// Sums each byte of the text times its 1-based position. For example, bytes 97 and 98 give
		/// 97*1 + 98*2 = 293, and null or empty text gives 0. Bytes come from the platform default
		/// encoding, so non-ASCII names can hash differently where that encoding differs.
		/// </summary>
		public static int GetHashCode(string text) {
			int nReturn = 0;
			if (!String.IsNullOrEmpty(text)) {
				byte[] bytes = Encoding.Default.GetBytes(text);

				int index = 1;
				foreach (byte b in bytes) {
					nReturn += index * b;
					++index;
				}
			}

			return nReturn;
		}


		/// <summary>
		/// Reads the text as base-35 digits with the last character least significant. For example,
		/// "wx" is 1*35 + 0 = 35. Characters outside the table count as 0, the same as 'x', and
		/// null text throws.
		/// </summary>
		public static int ConvTextToNo(string text) {
			int retVal = 0;
			int factor = 1;

			for (int i = text.Length - 1; i >= 0; --i, factor *= 35) {
				int li;
				switch (text[i]) {
					case '1':
						li = 30;
						break;
					case '2':
						li = 34;
						break;
					case '3':
						li = 29;
						break;
					case '4':
						li = 33;
						break;
					case '5':
						li = 28;
						break;
					case '6':
						li = 32;
						break;
					case '7':
						li = 27;
						break;
					case '8':
						li = 31;
						break;
					case '9':
						li = 26;
						break;
					case 'a':
						li = 7;
						break;
					case 'b':
						li = 23;
						break;
					case 'c':
						li = 21;
						break;
					case 'd':
						li = 13;
						break;
					case 'e':
						li = 2;
						break;
					case 'f':
						li = 14;
						break;
					case 'g':
						li = 15;
						break;
					case 'h':
						li = 16;
						break;
					case 'i':
						li = 3;
						break;
					case 'j':
						li = 17;
						break;
					case 'k':
						li = 18;
						break;
					case 'L':
						li = 19;
						break;
					case 'm':
						li = 25;
						break;
					case 'n':
						li = 24;
						break;
					case 'o':
						li = 4;
						break;
					case 'p':
						li = 11;
						break;
					case 'q':
						li = 6;
						break;
					case 'r':
						li = 8;
						break;
					case 's':
						li = 12;
						break;
					case 't':
						li = 9;
						break;
					case 'u':
						li = 5;
						break;
					case 'v':
						li = 22;
						break;
					case 'w':
						li = 1;
						break;
					case 'x':
						li = 0;
						break;
					case 'y':
						li = 20;
						break;
					case 'z':
						li = 10;
						break;

					default:
						li = 0;
						break;
				}

				retVal += li * factor;
			}

			return retVal;
		}
		/// <summary>
		/// Emits exactly decimals symbols, most significant first, subtracting each digit's weight
		/// after writing it. For example, 35 with 2 decimals gives "w" then "x". A value too large
		/// for the width leaves a quotient of 35 or more in the first position, which writes '0'.
		/// Zero decimals returns null instead of an empty string.
		/// </summary>
		public static string ConvertNumberToText(int number, int decimals) {
			string text = string.Empty;

			for (int i = decimals - 1; i >= 0; number -= (number / (int)Math.Pow(35, i)) * (int)Math.Pow(35, i), --i) {
				switch (number / (int)Math.Pow(35, i)) {
					case 0:
						text += 'x';
						break;
					case 1:
						text += 'w';
						break;
					case 2:
						text += 'e';
						break;
					case 3:
						text += 'i';
						break;
					case 4:
						text += 'o';
						break;
					case 5:
						text += 'u';
						break;
					case 6:
						text += 'q';
						break;
					case 7:
						text += 'a';
						break;
					case 8:
						text += 'r';
						break;
					case 9:
						text += 't';
						break;
					case 10:
						text += 'z';
						break;
					case 11:
						text += 'p';
						break;
					case 12:
						text += 's';
						break;
					case 13:
						text += 'd';
						break;
					case 14:
						text += 'f';
						break;
					case 15:
						text += 'g';
						break;
					case 16:
						text += 'h';
						break;
					case 17:
						text += 'j';
						break;
					case 18:
						text += 'k';
						break;
					case 19:
						text += 'L';
						break;
					case 20:
						text += 'y';
						break;
					case 21:
						text += 'c';
						break;
					case 22:
						text += 'v';
						break;
					case 23:
						text += 'b';
						break;
					case 24:
						text += 'n';
						break;
					case 25:
						text += 'm';
						break;
					case 26:
						text += '9';
						break;
					case 27:
						text += '7';
						break;
					case 28:
						text += '5';
						break;
					case 29:
						text += '3';
						break;
					case 30:
						text += '1';
						break;
					case 31:
						text += '8';
						break;
					case 32:
						text += '6';
						break;
					case 33:
						text += '4';
						break;
					case 34:
						text += '2';
						break;
					default:
						text += '0';
						break;
				}
			}

			return string.IsNullOrEmpty(text) ? null : text;
		}
		public static string ConvertNumberToText(int number) {
			return ConvertNumberToText(number, 6);
		}

		public string GetLicenseString(int appID) {
			return GetLicenseString(appID, _pcidNumeric);
		}
		/// <summary>
		/// Builds five four-symbol groups. The six symbols of appID + pcid form the first group and
		/// the start of the second, and two symbols of the name hash mod 1225 (35^2) finish the
		/// second. Then come the masked options, the options offset by pcid mod 1500625 (35^4), and
		/// the masked numeric value. The layout puts the options at characters 10-13 and the
		/// numeric value at 20-23, which is where SetLicenseNo reads them back.
		/// </summary>
		private string GetLicenseString(int appID, int pcid) {
			int iHash = GetHashCode(_licenseName);

			string temp = ConvertNumberToText(appID + pcid, 6);
			string strAppID = temp.Substring(0, 4);
			string strPCID = temp.Substring(4, 2) + ConvertNumberToText(iHash % 1225, 2);
			string strOptions0 = ConvertNumberToText(_options ^ 90350, 4);
			string strOptions = ConvertNumberToText((pcid + _options) % 1500625, 4);
			string strNumeric = ConvertNumberToText(_numericValue ^ 90350, 4);

			return string.Format("{0}-{1}-{2}-{3}-{4}", strAppID, strPCID, strOptions0, strOptions, strNumeric);
		}

		public static readonly string StandardLicenseName = "albebex";

		/// <summary>
		/// Builds a key for a given machine ID text, as CurrentPCID produces, instead of the local
		/// one. Initialize with no key text zeroes the options and numeric value, and SetPCID must
		/// follow it because Initialize loads the local machine ID.
		/// </summary>
		public static string GenerateLicenseString(string licenseName, string pcID, int appID, int options) {
			LicenseKeyer keyer = new LicenseKeyer();
			keyer.Initialize(licenseName, null);
			keyer.SetPCID(pcID);
			keyer.SetOptions(options);

			return keyer.GetLicenseString(appID);
		}

		public static string GenerateLicenseString(string licenseName, string pcID, int appID) {
			return GenerateLicenseString(licenseName, pcID, appID, 0);
		}

		public static string GenerateLicenseString(string licenseName, string pcID, ApplicationID appID, int options) {
			return GenerateLicenseString(licenseName, pcID, (int)appID, options);
		}


		public static string GenerateDesktopModuleLicenseString(string pcID, FeatureModule appID) {
			return GenerateLicenseString(StandardLicenseName, pcID, (int)appID, 0);
		}

		public static string GenerateDesktopVersionLicenseString(string pcID, ApplicationID applicationID) {
			return GenerateLicenseString(StandardLicenseName, pcID, (int)applicationID, 0);
		}


		public static string GenerateLicenseString(string licenseName, string pcID, ApplicationID appID) {
			return GenerateLicenseString(licenseName, pcID, (int)appID, 0);
		}


		public void Initialize(string licenseNumber) {
			Initialize(StandardLicenseName, licenseNumber);
		}

		/// <summary>
		/// Loads the local machine ID first, then decodes the options and numeric value from the
		/// key text.
		/// </summary>
		public void Initialize(string licenseName, string licenseNumber) {
			_pcidNumeric = CurrentPCIDNumeric;
			SetLicenseName(licenseName);
			SetLicenseNo(licenseNumber);
		}

		public bool ApplicationIsLicensed(ApplicationID appID) {
			return ApplicationIsLicensed((int)appID);
		}

		public bool ApplicationIsLicensed(FeatureModule appID) {
			return ApplicationIsLicensed((int)appID);
		}

		/// <summary>
		/// Checks through a fresh keyer rebuilt from the stored name and key. It therefore uses the
		/// local machine ID and the key-derived options, not values changed later through SetPCID,
		/// SetOptions or SetOption.
		/// </summary>
		public bool ApplicationIsLicensed(int appID) {
			var keyer = new LicenseKeyer();
			keyer.Initialize(_licenseName, _licenseNo);

			return keyer.IsLicenseNumberValid(appID);
		}

		/// <summary>
		/// The argument is a bit index, not a mask; for example, option 2 tests mask 4.
		/// </summary>
		public bool OptionIsActivated(int option) {
			int optionNo = 1 << (option);
			return (_options & optionNo) != 0;
		}

		/// <summary>
		/// Compares case-insensitively against the key for the local machine ID, then against the
		/// key for the universal ID. A null stored key matches neither.
		/// </summary>
		public bool IsLicenseNumberValid(int appID) {
			string currentValidKey = GetLicenseString(appID);
			if(string.Compare(_licenseNo, currentValidKey, true) == 0)
			{
				return true;
			}

			string universalValidKey = GetLicenseString(appID, UniversalPCIDNumeric);
			return (string.Compare(_licenseNo, universalValidKey, true) == 0);
		}

		public void SetLicenseName(string name) {
			_licenseName = name;
		}
		/// <summary>
		/// Reads fields from fixed positions of a dashed key. Characters 20-23 hold the masked
		/// numeric value and characters 10-13 the masked options, and each is unmasked with the
		/// same XOR that GetLicenseString applies. A key shorter than 24 or 14 characters zeroes
		/// the matching field, but the key text is stored either way.
		/// </summary>
		public void SetLicenseNo(string no) {
			if (!String.IsNullOrEmpty(no) && no.Length >= 24) {
				int val = ConvTextToNo(no.Substring(4 + 16, 4));
				_numericValue = val ^ 90350;
			} else {
				_numericValue = 0;
			}

			if (!String.IsNullOrEmpty(no) && no.Length >= 14) {
				int val = ConvTextToNo(no.Substring(4 + 6, 4));
				_options = val ^ 90350;
				_licenseNo = no;
			} else {
				_options = 0;
				_licenseNo = no;
			}
		}

		public void SetPCID(string name) {
			_pcidNumeric = ConvTextToNo(name);
		}

		public void SetOptions(int options) {
			_options = options;
		}

		/// <summary>
		/// Only sets bits: passing false leaves the bit unchanged. Returns the resulting options.
		/// </summary>
		public int SetOption(int option, bool val) {
			if (val == true) {
				_options |= (1 << option);
			}

			return _options;
		}
	}

	public enum ApplicationID {
		Unknown = 0,
		V2 = 320498343,
	}

	public enum FeatureModule {
		Unknown = 0,
	}

	/// <summary>
	/// Flag masks. OptionIsActivated and SetOption take bit indexes instead, so
	/// FeatureOption.FaxGateway (2) corresponds to index 1.
	/// </summary>
	[Flags]
	public enum FeatureOption {
		None = 0,
		Template = 1,
		FaxGateway = 2,
		MetaData = 4
	}
}
