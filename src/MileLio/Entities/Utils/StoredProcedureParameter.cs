using MileLio.Commons.Exceptions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;

namespace MileLio.Entities.Utils
{
	public class StoredProcedureParameter
	{
		private bool isTableTypeParameter;

		/// <summary>
		/// Only set by the table constructor; null for scalar parameters.
		/// </summary>
		private string TableTypeName; //Para parametros de tipo "Tipo de tabla"

		
		public string Name { get; set; }

		public object Value { get; set; }

		public DbType Type { get; set; }

		public ParameterDirection Direction { get; set; }

		public bool IsNulleable { get; set; }

		//Constructor para parametros "normales" o escalares, que no son tablas
		public StoredProcedureParameter(string name, object value, DbType type, bool isNulleable = true, ParameterDirection direction = ParameterDirection.Input)
		{
			isTableTypeParameter = false;
			Name = name;
			Value = value;
			Type = type;
			Direction = direction;
			IsNulleable = isNulleable;
		}

		// The DbType is the one SqlClient infers from the value.
		public StoredProcedureParameter(string name, object value)
			: this(name, value, new SqlParameter(name, value ?? DBNull.Value).DbType)
		{
		}

		//Constructor para parametros que son TABLAS
		public StoredProcedureParameter(string name, DataTable value, string typeNameInDB)
		{
			isTableTypeParameter = true;
			Name = name;
			Value = value;
			TableTypeName = typeNameInDB;
			Direction = ParameterDirection.Input; //Siempre va a ser input
			IsNulleable = false;
		}

		public EntityParameter CreateEntityParameter()
		{
			// Table-valued parameters only work through CreateSqlParameter.
			if (isTableTypeParameter)
			{
				throw new ErrorDeProgramacionException("Table Type Parameters no soportados en EntityParameter");
			}
			var eParameter = new EntityParameter(Name, Type);
			eParameter.IsNullable = IsNulleable;
			// A null Value is sent as DBNull so the database receives SQL NULL.
			eParameter.Value = Value == null ? DBNull.Value : Value;
			eParameter.Direction = Direction;
			return eParameter;
		}

		public SqlParameter CreateSqlParameter()
		{
			var sParameter = new SqlParameter(Name, Value == null ? DBNull.Value : Value);
			sParameter.IsNullable = IsNulleable;
			
			// Structured plus TypeName tells SQL Server which user-defined table type the
			// DataTable fills; scalar parameters use Type instead.
			if (isTableTypeParameter)
				sParameter.SqlDbType = SqlDbType.Structured; //Esto es para que le diga que es un table type
			else
				sParameter.DbType = Type;

			sParameter.Direction = Direction;
			if (isTableTypeParameter)
				sParameter.TypeName = TableTypeName; //Esto es para que sepa que tipo de tabla es
			return sParameter;
		}

		//Metodo convenience para crear un parametro que es una lista de IDs de diferentes entidades
		//Para simular un "IN" en SQL
		//Obs: Esto si es un NO ES UN METODO FACTORY. Siempre crea parametros DISTINTOS
		public static StoredProcedureParameter CreateIDsTableParameter(string paramName, List<long> entityIDs)
		{
			if (entityIDs == null) throw new ArgumentNullException("entityIDs");
			var idsTable = new DataTable();
			idsTable.Columns.Add("ID", typeof(long));
			entityIDs.ForEach((x) => { idsTable.Rows.Add(x); });
			var p = new StoredProcedureParameter(paramName, idsTable, "Filter_ID");
			return p;
		}






	}
}
