/*
 * Saves an invoice DataSet to SQL Server by inserting the new rows of each table. UpdateAll pairs
 * each table with its adapter in a fixed order, opens the shared connection when needed, and runs
 * every adapter's Update inside one transaction. Each adapter builds an INSERT from its
 * DataTable's own columns and lets SqlDataAdapter run it once per added row. No update or delete
 * command is set, so SqlDataAdapter throws if it meets a modified or deleted row.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ZaltaRio.IxdeNix_DataSetTableAdapters
{
    /// <summary>
    /// Writes the new rows of one IxdeNix_DataSet table to the eFactura table of the same name,
    /// one parameterised INSERT of the DataSet's columns per row.
    /// </summary>
    public abstract class IxdeNixTableAdapter
    {
        public SqlConnection Connection { get; set; }
        internal SqlTransaction Transaction { get; set; }

        internal int Update(DataTable tabla)
        {
            var columnas = tabla.Columns.Cast<DataColumn>().ToList();
            // Table and column names are put into the SQL in brackets, and values go in as
            // parameters: columns A and B of FEFactura give INSERT INTO [dbo].[FEFactura] ([A],
            // [B]) VALUES (@A, @B).
            var insert = new SqlCommand(
                "INSERT INTO [dbo].[" + tabla.TableName + "] (" + string.Join(", ", columnas.Select(c => "[" + c.ColumnName + "]")) + ")"
                + " VALUES (" + string.Join(", ", columnas.Select(c => "@" + c.ColumnName)) + ")",
                Connection, Transaction);
            // SourceColumn makes the adapter copy each row's value of that column into the
            // parameter before each insert.
            foreach (var c in columnas)
                insert.Parameters.Add(new SqlParameter { ParameterName = "@" + c.ColumnName, SourceColumn = c.ColumnName });

            using (var adapter = new SqlDataAdapter { InsertCommand = insert })
                return adapter.Update(tabla);
        }
    }

    public class FEFacturaTableAdapter : IxdeNixTableAdapter { }
    public class FEDetalleTableAdapter : IxdeNixTableAdapter { }
    public class FEDetalleDETCodItemsTableAdapter : IxdeNixTableAdapter { }
    public class FEDetalleDetSubDescuentosTableAdapter : IxdeNixTableAdapter { }
    public class FEReferenciaTableAdapter : IxdeNixTableAdapter { }

    /// <summary>
    /// Saves a whole IxdeNix_DataSet in one transaction, header first, then its lines, line
    /// codes, line discounts and references.
    /// </summary>
    public class TableAdapterManager
    {
        public FEFacturaTableAdapter FEFacturaTableAdapter { get; set; }
        public FEDetalleTableAdapter FEDetalleTableAdapter { get; set; }
        public FEDetalleDETCodItemsTableAdapter FEDetalleDETCodItemsTableAdapter { get; set; }
        public FEDetalleDetSubDescuentosTableAdapter FEDetalleDetSubDescuentosTableAdapter { get; set; }
        public FEReferenciaTableAdapter FEReferenciaTableAdapter { get; set; }
        public SqlConnection Connection { get; set; }

        public int UpdateAll(IxdeNix_DataSet dataSet)
        {
            var pasos = new System.Tuple<IxdeNixTableAdapter, DataTable>[]
            {
                System.Tuple.Create<IxdeNixTableAdapter, DataTable>(FEFacturaTableAdapter, dataSet.FEFactura),
                System.Tuple.Create<IxdeNixTableAdapter, DataTable>(FEDetalleTableAdapter, dataSet.FEDetalle),
                System.Tuple.Create<IxdeNixTableAdapter, DataTable>(FEDetalleDETCodItemsTableAdapter, dataSet.FEDetalleDETCodItems),
                System.Tuple.Create<IxdeNixTableAdapter, DataTable>(FEDetalleDetSubDescuentosTableAdapter, dataSet.FEDetalleDetSubDescuentos),
                System.Tuple.Create<IxdeNixTableAdapter, DataTable>(FEReferenciaTableAdapter, dataSet.FEReferencia)
            };

            // Remembers whether the caller already had the connection open, so the finally block
            // closes only a connection opened here.
            bool abierta = Connection.State == ConnectionState.Open;
            if (!abierta)
                Connection.Open();
            try
            {
                using (var transaccion = Connection.BeginTransaction())
                {
                    int filas = 0;
                    // A null adapter or an empty table is skipped without error, so a missing
                    // adapter leaves that table's rows unsaved.
                    foreach (var paso in pasos.Where(p => p.Item1 != null && p.Item2.Rows.Count > 0))
                    {
                        paso.Item1.Connection = Connection;
                        paso.Item1.Transaction = transaccion;
                        filas += paso.Item1.Update(paso.Item2);
                    }
                    // If any Update throws, Commit is not reached and disposing the transaction
                    // rolls back every table written so far. The returned total counts the rows of
                    // all tables, so one header and three lines give 4.
                    transaccion.Commit();
                    return filas;
                }
            }
            finally
            {
                if (!abierta)
                    Connection.Close();
            }
        }
    }
}
