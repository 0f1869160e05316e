using System;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	/// <summary>
	/// Global, reusable functions that can be referenced by meta data.
	/// </summary>
	public static class MetaValueConvertHelper
	{
		#region DRY methods

		/// <summary>
		/// Converts a string to corresponding bool value.
		/// </summary>
		/// <param name="metaValue"></param>
		/// <returns></returns>
		public static bool StringToBool(string metaValue)
		{
			// Matching is case-insensitive; a null input throws NullReferenceException, not
			// ArgumentException.
			switch (metaValue.ToLower())
			{
				case "yes":
				case "1":
				case "ja":
				case "ok":
				// German words are accepted for true only; there is no German word for false.
				case "aktiv":
				case "true":
					return true;
				case "false":
				case "0":
				case "no":
					return false;
				default:
					throw new ArgumentException(
						string.Format("Could not convert {0} to boolean value. Please use TRUE/FALSE; 1/0, YES/NO instead.",
						metaValue));
			}
		}

		/// <summary>
		/// Converts an object value containing of understandable content to a bool value.
		/// </summary>
		/// <param name="metaValue"></param>
		/// <returns></returns>
		public static bool ObjectToBool(object metaValue)
		{
			// A boxed bool matches bool?, so plain bool values pass through directly.
			if (metaValue is bool?)
				return (bool)metaValue;

			// Any non-string, non-bool value throws InvalidCastException.
			return StringToBool((string) metaValue);
		}
		#endregion
	}
}
