/*
 * Keeps one process-wide registry of SQL Server connections and transactions, each keyed by a
 * caller-chosen Guid. Conectar opens a connection for an id, and AgregarTransaccion then begins a
 * transaction on it. Conexion and Transaccion look these up or, with cerrar set, drop them.
 * Guid.Empty doubles as Conectar's "nothing opened" result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Fenberel.Core.Connection
{
    public sealed class SqlPoolADT
    {
        private static readonly SqlPoolADT _instancia = new SqlPoolADT();

        private Dictionary<Guid, SqlConnection> SQLConn = new Dictionary<Guid, SqlConnection>();
        private Dictionary<Guid, SqlTransaction> SQLTran = new Dictionary<Guid, SqlTransaction>();

        public string ConnectionString { get; set; } = "";

        private SqlPoolADT()
        {
            // This entry's value is null, so Conectar(Guid.Empty) never passes its test and just
            // returns Guid.Empty.
            SQLConn.Add(new Guid(), null);
        }

        public static SqlPoolADT Instancia
        {
            get
            {
                return _instancia;
            }
        }

        /// <summary>
        /// A connection for an id is replaced only when it is closed. For example, a first
        /// Conectar(x) opens a connection and returns x, and a second call while it is open returns
        /// Guid.Empty.
        /// </summary>
        public Guid Conectar(Guid id)
        {
            if(ConnectionString == string.Empty)
            {
                ConnectionString = ConfigurationManager.ConnectionStrings["SQL"].ConnectionString.ToString();
            }
            lock (SQLConn)
            if ( !SQLConn.ContainsKey(id) || (SQLConn[id] != null && SQLConn[id].State == ConnectionState.Closed && ConnectionString != string.Empty))
            {
                lock (SQLConn)
                {
                    SQLConn[id] = new SqlConnection(ConnectionString);
                }
                SQLConn[id].Open();
                return id;
            }
            else
            {
                return new Guid();
            }
        }

        public void AgregarTransaccion(Guid id)
        {
            if (!SQLTran.ContainsKey(id))
            {
                // The 16 Guid bytes give a 24-character Base64 name. The id must already have a
                // connection from Conectar, or the dictionary lookup throws.
                string transaccion = Convert.ToBase64String(id.ToByteArray());
                lock (SQLTran)
                {
                    SQLTran.Add(id, SQLConn[id].BeginTransaction(transaccion));
                }
            } 
        }

        public SqlConnection Conexion(Guid id, bool cerrar = false)
        {
            lock (SQLConn)
            {
                // Only drops the entry; the SqlConnection itself is not closed or disposed here.
                if(cerrar && SQLConn.ContainsKey(id))
                {
                    SQLConn.Remove(id);
                    return null;
                }
                if (!SQLConn.ContainsKey(id))
                {
                    return null;
                }
                return SQLConn[id];
            }
        }

        public SqlTransaction Transaccion(Guid id, bool cerrar = false)
        {
            if (cerrar && SQLTran.ContainsKey(id))
            {
                lock (SQLTran)
                {
                    SQLTran.Remove(id);
                }
                return null;
            }
            if (!SQLTran.ContainsKey(id))
            {
                return null;
            }
            return SQLTran[id];
        }
    }
}
