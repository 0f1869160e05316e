/*
 * Supplies the shared settings base with its connection string, taken from a new DatabaseHelper on
 * every read.
 */
using AlbeBex.Runtime.Code.Settings;

using Zeta.EnterpriseLibrary.Data;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	internal sealed class InternalSettings : InternalSettingsBase
	{
		public override SmartConnectionString ConnectionString
		{
			get
			{
				return new DatabaseHelper().ConnectionString;
			}
		}
	}
}
