using System.Data.Common;
using AlbeBex.Configurator.DAL.Access.Database;
using JetOleDb;

namespace AlbeBex.Configurator.BLL.Code
{
	/// <summary>
	/// Schema look-ups and statements on the Configurator's database (the connection string of the
	/// data layer), through the Jet database engine.
	/// </summary>
	internal sealed class AccessQuerier
	{
		/// <summary>
		/// True when the table exists; the name may be in brackets.
		/// </summary>
		public bool ContainsTable( string tableName )
		{
			using( DbConnection connection = open() )
			{
				return JetDatabase.ContainsTable( connection, tableName );
			}
		}

		/// <summary>
		/// True when the table has the column; the names may be in brackets.
		/// </summary>
		public bool ContainsTableColumn( string tableName, string columnName )
		{
			using( DbConnection connection = open() )
			{
				return JetDatabase.ContainsTableColumn( connection, tableName, columnName );
			}
		}

		/// <summary>
		/// Runs one statement; the values (or null for none) fill its ? parameters in order.
		/// </summary>
		public int ExecuteNonQuery( string sql, object[] parameterValues )
		{
			using( DbConnection connection = open() )
			using( DbCommand command = connection.CreateCommand() )
			{
				command.CommandText = sql;
				foreach( object value in parameterValues ?? new object[ 0 ] )
				{
					DbParameter parameter = command.CreateParameter();
					parameter.Value = value;
					command.Parameters.Add( parameter );
				}
				return command.ExecuteNonQuery();
			}
		}

		static DbConnection open()
		{
			DbConnection connection = JetDatabase.CreateConnection( DatabaseHelper.GetConnectionString() );
			connection.Open();
			return connection;
		}
	}
}
