/*
 * Runs SQL Server commands, by default stored procedures, through ADO.NET in two ways. SingletonDB
 * holds one process-wide connection and transaction, opened lazily from the "SQL" connection
 * string, and every SqlAD_ works on that shared pair. SqlPoolAD uses its own connection, or the
 * connection and transaction SqlPoolADT keeps under a Guid. Both need the same call order: set
 * CommandType and CommandTimeOut, assign Comando (which builds the command and derives procedure
 * parameters), fill values with AgregarParametro, then call one Execute method. SQL errors come
 * back as plain Exceptions with Spanish messages chosen by error number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace Fenberel.Core.Connection
{
    /// <summary>
    /// One lazily created instance per process: every SqlAD_ object reads and changes the same
    /// connection, transaction and conTransaccion flag through Instancia.
    /// </summary>
    [Obsolete("Utilizar SqlPoolAD")]
    public sealed class SingletonDB
    {
        public String ConnectionString { get; set; } = "";
        SqlConnection SQLConn = null;
        SqlTransaction sqlTran = null;

        /// <summary>
        /// Lazy with a factory runs the private constructor once, on the first Instancia read, so
        /// that read opens the connection; if opening throws, Lazy caches the exception and later
        /// Instancia reads rethrow it.
        /// </summary>
        private static readonly Lazy<SingletonDB> _instancia =
            new Lazy<SingletonDB>(() => new SingletonDB());
        /// <summary>
        /// Set by SqlAD_.IniciarTransaccion. SqlAD_.PrepararConexion reads it to decide whether new
        /// commands get Transaccion attached.
        /// </summary>
        public Boolean conTransaccion;

        private SingletonDB()
        {
            Conectar();
        }

        public static SingletonDB Instancia
        {
            get
            {
                return _instancia.Value;
            }
        }

        /// <summary>
        /// Fills ConnectionString from the configuration entry named SQL only while it is empty; a
        /// missing entry makes ConnectionStrings["SQL"] null and this throws
        /// NullReferenceException.
        /// </summary>
        public void Conectar()
        {
            if (this.ConnectionString == string.Empty)
                this.ConnectionString = ConfigurationManager.ConnectionStrings["SQL"].ConnectionString.ToString();

            // && binds tighter than ||, so this reads SQLConn == null || (Closed &&
            // ConnectionString not empty). A null connection is always created and opened; a
            // closed one is replaced only when a connection string is known. Any other state, such
            // as Broken, is left as it is.
            if (SQLConn == null || SQLConn.State == ConnectionState.Closed && this.ConnectionString != string.Empty)
            {
                SQLConn = new SqlConnection(this.ConnectionString);
                SQLConn.Open();
            }
        }
        /// <summary>
        /// Returns the shared connection in whatever state it is in, possibly closed or null; the
        /// SqlAD_ methods check State or call Conectar before using it.
        /// </summary>
        public SqlConnection Conexion()
        {
            return SQLConn;
        }

        /// <summary>
        /// Transacción actual de sql propagada
        /// </summary>
        public SqlTransaction Transaccion
        {
            get
            {
                return sqlTran;
            }
            set
            {
                sqlTran = value;
            }
        }
    }

    /// <summary>
    /// Wraps one SqlCommand bound to SingletonDB's shared connection. Because the connection and
    /// transaction are shared, a transaction started by one instance covers commands prepared
    /// afterwards by any other instance. Closing the connection from one instance affects them all.
    /// </summary>
    public sealed class SqlAD_ : IDisposable
    {
        /// <summary>
        /// Rebuilt each time Comando is assigned and set to null by Dispose. An Execute call on a
        /// disposed instance fails with NullReferenceException, which is rethrown wrapped as an
        /// uncontrolled error.
        /// </summary>
        private SqlCommand cmd;
        /// <summary>
        /// Copied into the command only when Comando is assigned, so set it first; its default 0
        /// gives SqlCommand no time limit.
        /// </summary>
        public int CommandTimeOut { get; set; }

        private string _Comando = string.Empty;
        /// <summary>
        /// Nombre del comando a trabajar.
        /// </summary>
        public string Comando
        {
            get { return _Comando; }
            set
            {
                _Comando = value;
                // Assigning Comando, even to the same name, builds a new command and a fresh
                // parameter collection, which discards values already set with AgregarParametro.
                PrepararConexion();
            }
        }

        /// <summary>
        /// configurar el tipo de comando a ejecutar SP/INLINE
        /// </summary>
        public CommandType CommandType { get; set; } = System.Data.CommandType.StoredProcedure;

        /// <summary>
        /// Tomar valores de conexion y comando pre-configurados
        /// </summary>
        public SqlParameterCollection Parametros { get; private set; }

        /// <summary>
        /// Iniciar scopo de transacción 
        /// </summary>
        public void IniciarTransaccion()
        {
            // Does nothing when the shared connection is null: no transaction starts and
            // conTransaccion keeps its value.
            if (SingletonDB.Instancia.Conexion() != null)
            {
                if (SingletonDB.Instancia.Conexion().State == ConnectionState.Closed)
                    SingletonDB.Instancia.Conectar();

                Guid guidTranID = Guid.NewGuid();
                // The transaction name is the Guid's 16 bytes in Base64: 24 characters ending in
                // "==", which is within SQL Server's 32-character limit for transaction names.
                string strTranParam = Convert.ToBase64String(guidTranID.ToByteArray());
                SingletonDB.Instancia.Transaccion = SingletonDB.Instancia.Conexion().BeginTransaction(strTranParam);
                // Only commands prepared after this point get the transaction. A command built
                // earlier on the same connection has none, and SqlClient refuses to run it while a
                // local transaction is pending.
                SingletonDB.Instancia.conTransaccion = true;
            }
        }
        /// <summary>
        /// Cancelar transación pendiente de compromiso
        /// </summary>        
        public void CancelarTransaccion()
        {
            // Rolls back only when a transaction exists and the connection is open. It then clears
            // Transaccion so a later Dispose may close the connection, which stays open here.
            if (SingletonDB.Instancia.Transaccion != null && SingletonDB.Instancia.Conexion() != null && SingletonDB.Instancia.Conexion().State == ConnectionState.Open)
            {
                SingletonDB.Instancia.Transaccion.Rollback();
                SingletonDB.Instancia.Transaccion = null;
            }
        }
        /// <summary>
        /// Compromete transacción pendiente de envio a DB
        /// </summary>
        public void CompletarTransaccion()
        {
            if (SingletonDB.Instancia.Transaccion != null && SingletonDB.Instancia.Conexion() != null)
            {
                SingletonDB.Instancia.Transaccion.Commit();
                SingletonDB.Instancia.Transaccion = null;
                // Committing also closes the shared connection; the next Comando assignment
                // reopens it through PrepararConexion, which creates a new SqlConnection.
                SingletonDB.Instancia.Conexion().Close();
            }
        }

        /// <summary>
        /// Limpiar Parametros 
        /// </summary>
        public void Limpiar()
        {
            // Parametros is null until a stored-procedure Comando has been assigned. Clear removes
            // the derived parameters themselves, not just their values, so AgregarParametro
            // afterwards finds nothing to fill.
            Parametros.Clear();
        }

        /// <summary>
        /// Abrir Conexion DB
        /// </summary>
        public void PrepararConexion()
        {
            if (SingletonDB.Instancia.Conexion() == null || SingletonDB.Instancia.Conexion().State == ConnectionState.Closed)
            {
                SingletonDB.Instancia.Conectar();
            }
            
            // An empty Comando builds nothing and leaves cmd and Parametros from the previous
            // command.
            if (Comando != string.Empty)
            {
                cmd = new SqlCommand(Comando, SingletonDB.Instancia.Conexion()) { CommandType = this.CommandType, CommandTimeout = this.CommandTimeOut };

                // The transaction must be attached before DeriveParameters, because deriving runs
                // its own query on this connection and needs the transaction while one is pending.
                if (SingletonDB.Instancia.conTransaccion)
                {
                    cmd.Transaction = SingletonDB.Instancia.Transaccion;
                }

                if (cmd.CommandType == CommandType.StoredProcedure)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    //Creacion de Parametros en Tipo Collection
                    SqlCommandBuilder.DeriveParameters(cmd);
                    // DeriveParameters asks the server for the procedure's parameter list, with
                    // names including the @ prefix and a @RETURN_VALUE entry of direction
                    // ReturnValue. Parametros is that same collection, so values set through it go
                    // straight into cmd.
                    Parametros = cmd.Parameters;
                }

            }
        }

    

        /// <summary>
        /// Ejecutar No query implica - TRUNCATE, DELETE, UPDATE, INSERT
        /// </summary>
        /// <param name="CloseConnetion">Dejar abierta la conexion segun parametro, si existe transaccion habierta sera omitido</param>
        public void ExecuteNonQuery(Boolean CloseConnetion = true)
        {
           
            try
            {
                // A SqlException is translated by error number. 8152, 515 and 2627 get fixed
                // messages, and 2627 is split further by whether the server's message contains
                // PRIMARY or UNIQUE (case-sensitive). Any other number gets a general message
                // followed by the full exception text.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException SQLException)
            {
                // Rolling back first clears the shared transaction, so the Dispose in finally then
                // closes the connection even though a transaction was open.
                CancelarTransaccion();
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos" + SQLException.ToString();
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos: " + SQLException.ToString();
                }

                // An exception thrown from a catch block is not caught by a later catch of the
                // same try, so this mapped message reaches the caller without the "Error no
                // controlado" prefix.
                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                // Any non-SQL failure, such as a null cmd after Dispose, also rolls back the
                // shared transaction before it is rethrown with a prefixed message.
                CancelarTransaccion();
                throw new Exception("Error no controlado: " + Exc.Message.ToString());
            }
            finally
            {
                // With CloseConnetion false the connection stays open for further commands; with
                // true, Dispose still keeps it open while a transaction is pending.
                if(CloseConnetion)
                 Dispose();
            }
        }

        /// <summary>
        /// Ejecuta comando para obtener un conjunto de registros
        /// </summary>
        public DataSet ExecuteDataset()
        {
            try
            {
                // Unlike ExecuteNonQuery, a failure here does not roll back the shared
                // transaction.
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet data = new DataSet();
                // The first result set becomes table "Tabla"; further result sets become "Tabla1",
                // "Tabla2" and so on.
                adapter.Fill(data, "Tabla");
                return data;
            }
            catch (SqlException SQLException)
            {
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos" + SQLException.ToString();
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos: " + SQLException.ToString();
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                throw new Exception("Error no controlado: " + Exc.Message.ToString());
            }
            finally
            {
                // Runs on success and on failure, so the connection is closed after every call
                // unless a transaction is pending. cmd must be rebuilt by assigning Comando before
                // the next execution.
                Dispose();
            }
        }

        /// <summary>
        /// Ejecuta comando para obtener un conjunto de registros
        /// </summary>
        public DataTable ExecuteDataTable()
        {
            try
            {
                DataSet data = new DataSet();
                // ExecuteDataset already turns a SqlException into an Exception, so the
                // SqlException catch below is not reached from this call. Its errors go through
                // the general catch and gain a second prefix, for example "Error no controlado:
                // Existen datos demasiados extensos...".
                data = ExecuteDataset();
                if (data.Tables.Count > 0)
                {
                    return data.Tables[0];
                }
                // Null when the command returned no result set at all.
                return null;
            }
            catch (SqlException SQLException)
            {
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos" + SQLException.ToString();
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos: " + SQLException.ToString();
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                throw new Exception("Error no controlado: " + Exc.Message.ToString());
            }
        }

        /// <summary>
        /// Ejecuta comando para obtener un conjunto de registros
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            try
            {
                // No Dispose here, because the reader owns the open connection and closing the
                // reader closes the shared connection. Unlike the other methods, the messages
                // below do not include the exception text.
                SqlDataReader DataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                return DataReader;
            }
            catch (SqlException SQLException)
            {
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos";
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos";
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                throw new Exception("ERROR no controlado " + Exc.Message.ToString());
            }
        }

        /// <summary>
        /// Agregar valor y tipo para parametro SQL
        /// </summary>
        /// <param name="ID">Nombre del parametro</param>
        /// <param name="Valor">Valor del parametro</param>
        /// <param name="TypeName">Determina si es estructura o no</param>
        public void AgregarParametro(String ID, Object Valor, String TypeName = "")
        {

            // This only checks that a shared connection object exists; Parametros must already
            // hold a derived collection or the loop throws NullReferenceException.
            if (SingletonDB.Instancia.Conexion() != null)
            {
                // Every parameter is scanned, and names are compared exactly, including the @ and
                // letter case. So "@Id" fills the procedure's @Id, while "Id" matches nothing and
                // is ignored without error. Output and return-value parameters are never filled.
                foreach (SqlParameter prm in Parametros)
                {
                    if ((prm.Direction == ParameterDirection.Input) || (prm.Direction == ParameterDirection.InputOutput))
                    {
                        if (prm.ParameterName == ID)
                        {
                            // Valor is cast to String here unless TypeName is given, so every
                            // non-table value must be passed as text; null or "" becomes DBNull.
                            // The && skips the cast for table values, which need a non-empty
                            // TypeName.
                            if (TypeName == string.Empty && string.IsNullOrEmpty((String)Valor))
                            {
                                prm.IsNullable = true;
                                prm.Value = DBNull.Value;
                            }
                            else
                            {
                                switch (prm.SqlDbType)
                                {
                                    case SqlDbType.DateTime:
                                    case SqlDbType.Date:
                                    case SqlDbType.DateTime2:

                                        // DateTime.Parse uses the current culture and throws
                                        // FormatException on text it cannot read; that exception
                                        // is not caught in this method.
                                        prm.Value = DateTime.Parse(Valor as String);
                                        break;
                                    case SqlDbType.UniqueIdentifier:

                                        Guid guid;
                                        Guid.TryParse((String)Valor, out guid);
                                        prm.Value = guid;
                                        break;
                                    case SqlDbType.BigInt:
                                    case SqlDbType.Int:

                                        long longNumer;
                                        // TryParse failures are not reported: "42" gives 42, while
                                        // "4x2" or "9999999999999999999" gives 0. The Guid and
                                        // decimal cases behave the same way and store their type's
                                        // default.
                                        long.TryParse((String)Valor, out longNumer);
                                        prm.Value = longNumer;
                                        break;
                                    case SqlDbType.Decimal:
                                    case SqlDbType.Float:
                                    case SqlDbType.Money:

                                        decimal decimalNumer;
                                        decimal.TryParse((String)Valor, out decimalNumer);
                                        prm.Value = decimalNumer;
                                        break;
                                    case SqlDbType.Structured:
                                        prm.TypeName = TypeName;
                                        // TypeName must name the server's table type, and Valor
                                        // must be a DataTable.
                                        prm.Value = (DataTable)Valor;
                                        break;
                                    default:
                                        // Any other type receives the string unchanged.
                                        prm.Value = (String)Valor;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Desconectar o limpiar valores de configuración
        /// </summary>
        public void Dispose()
        {

            // The shared connection is closed only when no transaction is pending, so commands in
            // a transaction keep running on it until CompletarTransaccion closes it.
            if (SingletonDB.Instancia.Conexion() != null && SingletonDB.Instancia.Transaccion == null)
            {
                if (SingletonDB.Instancia.Conexion().State == ConnectionState.Open)
                {
                    SingletonDB.Instancia.Conexion().Close();
                }
                GC.SuppressFinalize(this);
            }

            if (cmd != null)
            {
                // Dropping cmd means the next use of this instance must assign Comando again.
                cmd = null;
            }

        }
    }

    /// <summary>
    /// Follows the same command workflow as SqlAD_, but each instance owns its connection unless
    /// idSQLConn names a connection kept in SqlPoolADT. In that case commands run on the pooled
    /// connection and transaction, which are shared only by instances holding the same Guid.
    /// </summary>
    public sealed class SqlPoolAD : IDisposable
    {
        /// <summary>
        /// This instance's own connection. Conectar opens it when no open pooled connection exists
        /// for idSQLConn, and Dispose closes it.
        /// </summary>
        SqlConnection SQLConn = null;
        public String ConnectionString { get; set; } = "";
        private SqlCommand cmd;

        public int CommandTimeOut { get; set; }

        private string _Comando = string.Empty;
        /// <summary>
        /// Nombre del comando a trabajar.
        /// </summary>
        public string Comando
        {
            get { return _Comando; }
            set
            {
                _Comando = value;
                PrepararConexion();
            }
        }

        /// <summary>
        /// configurar el tipo de comando a ejecutar SP/INLINE
        /// </summary>
        public CommandType CommandType { get; set; } = System.Data.CommandType.StoredProcedure;

        /// <summary>
        /// Tomar valores de conexion y comando pre-configurados
        /// </summary>
        public SqlParameterCollection Parametros { get; private set; }

        /// <summary>
        /// Almacena el identificador de la conexion con sql server
        /// </summary>
        private Guid idSQLConn;

        public SqlPoolAD()
        {
        }

        /// <summary>
        /// Joins the pooled connection and transaction registered under id, such as the Guid that
        /// another instance's IniciarTransaccion returned.
        /// </summary>
        public SqlPoolAD(Guid id)
        {
            idSQLConn = id;
        }

        /// <summary>
        /// comienza a generar la transaccion en el pool
        /// </summary>
        public Guid? IniciarTransaccion()
        {
            // Replaces any Guid given to the constructor, so the instance switches to a new pooled
            // transaction here. Call it before assigning Comando, because PrepararConexion picks
            // the connection and transaction when the command is built.
            idSQLConn = Guid.NewGuid();
            SqlConnection sql = SqlPoolADT.Instancia.Conexion(idSQLConn, false);
            if (sql == null)
            {
                SqlPoolADT.Instancia.Conectar(idSQLConn);
                SqlPoolADT.Instancia.AgregarTransaccion(idSQLConn);
                return idSQLConn;
            }
            else
            {
                // Null only when SqlPoolADT already has a connection for the freshly generated
                // Guid; in that case no transaction is started.
                return null;
            }
        }

        /// <summary>
        /// Cancelar transacción en sql server
        /// </summary>

        public void CancelarTransaccion()
        {
            // Rolls back only when the pooled connection for idSQLConn is open; unlike
            // CompletarTransaccion, it does not close the pooled connection.
            if (SqlPoolADT.Instancia.Transaccion(idSQLConn, false) != null && SqlPoolADT.Instancia.Conexion(idSQLConn, false) != null && SqlPoolADT.Instancia.Conexion(idSQLConn, false).State == ConnectionState.Open)
            {
                SqlPoolADT.Instancia.Transaccion(idSQLConn, false).Rollback();

                // After the rollback, SqlPoolADT is called again with true for both the
                // transaction and the connection, the same form CompletarTransaccion uses once it
                // has committed.
                SqlPoolADT.Instancia.Transaccion(idSQLConn, true);
                SqlPoolADT.Instancia.Conexion(idSQLConn, true);
            }
        }

        /// <summary>
        /// Completar la transacción cerrada y registrar en base de datos
        /// </summary>
        public void CompletarTransaccion()
        {
            if (SqlPoolADT.Instancia.Transaccion(idSQLConn, false) != null && SqlPoolADT.Instancia.Conexion(idSQLConn, false) != null)
            {
                SqlPoolADT.Instancia.Transaccion(idSQLConn, false).Commit();
                // Closes the pooled connection after committing; this instance's own SQLConn is
                // left as it is.
                SqlPoolADT.Instancia.Conexion(idSQLConn, false).Close();
                SqlPoolADT.Instancia.Transaccion(idSQLConn, true);
                SqlPoolADT.Instancia.Conexion(idSQLConn, true);
            }
        }

        /// <summary>
        /// Obtener Conexión a Sql Server
        /// </summary>
        public SqlConnection Conectar()
        {
            // An open pooled connection for idSQLConn is used first. One that exists but is closed
            // is passed over, and the instance's own connection is used instead.
            if (SqlPoolADT.Instancia.Conexion(idSQLConn, false) != null)
            {
                if (SqlPoolADT.Instancia.Conexion(idSQLConn, false).State == System.Data.ConnectionState.Open)
                {
                    return SqlPoolADT.Instancia.Conexion(idSQLConn, false);
                }
            }

            if (SQLConn == null || SQLConn.State == ConnectionState.Closed)
            {
                // A missing configuration entry named SQL makes this line throw
                // NullReferenceException.
                if (this.ConnectionString == string.Empty)
                    this.ConnectionString = ConfigurationManager.ConnectionStrings["SQL"].ConnectionString.ToString();

                SQLConn = new SqlConnection(this.ConnectionString);
                SQLConn.Open();
                return SQLConn;
            }
            // Returns this instance's own connection when it is already open.
            return SQLConn;
        }

        /// <summary>
        /// Limpiar Parametros 
        /// </summary>
        public void Limpiar()
        {
            Parametros.Clear();
        }

        /// <summary>
        /// Abrir Conexion DB
        /// </summary>
        public void PrepararConexion()
        {
            // The connection comes from Conectar, so for a pooled Guid with an open connection the
            // command runs on the pooled connection.
            SqlConnection sql = Conectar();
            if (Comando != string.Empty)
            {
                cmd = new SqlCommand(Comando, sql) { CommandType = this.CommandType, CommandTimeout = this.CommandTimeOut };
                // The pooled transaction is attached to every command.
                if (SqlPoolADT.Instancia.Conexion(idSQLConn, false) != null)
                    cmd.Transaction = SqlPoolADT.Instancia.Transaccion(idSQLConn, false);

                // Parameters are derived after the transaction is attached, because the derivation
                // query runs on the same connection.
                if (cmd.CommandType == CommandType.StoredProcedure)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlCommandBuilder.DeriveParameters(cmd);
                    Parametros = cmd.Parameters;
                }
            }
        }

        /// <summary>
        /// Agregar valor y tipo para parámetro SQL
        /// </summary>
        /// <param name="ID">Nombre del parametro</param>
        /// <param name="Valor">Valor del parametro</param>
        /// <param name="TypeName">Determina si es estructura o no</param>
        public void AgregarParametro(String ID, Object Valor, String TypeName = "")
        {
            // Passes when either this instance's connection or a pooled one exists; Parametros
            // must still hold a derived collection. The value conversion below matches
            // SqlAD_.AgregarParametro: text only, empty becomes DBNull, and numbers that fail to
            // parse become 0.
            if (SQLConn != null || SqlPoolADT.Instancia.Conexion(idSQLConn, false) != null)
            {
                foreach (SqlParameter prm in Parametros)
                {
                    if ((prm.Direction == ParameterDirection.Input) || (prm.Direction == ParameterDirection.InputOutput))
                    {
                        if (prm.ParameterName == ID)
                        {
                            if (TypeName == string.Empty && string.IsNullOrEmpty((String)Valor))
                            {
                                prm.IsNullable = true;
                                prm.Value = DBNull.Value;
                            }
                            else
                            {
                                switch (prm.SqlDbType)
                                {
                                    case SqlDbType.DateTime:
                                    case SqlDbType.Date:
                                    case SqlDbType.DateTime2:

                                        prm.Value = DateTime.Parse(Valor as String);
                                        break;
                                    case SqlDbType.UniqueIdentifier:

                                        Guid guid;
                                        Guid.TryParse((String)Valor, out guid);
                                        prm.Value = guid;
                                        break;
                                    case SqlDbType.BigInt:
                                    case SqlDbType.Int:

                                        long.TryParse((String)Valor, out long longNumer);
                                        prm.Value = longNumer;
                                        break;
                                    case SqlDbType.Decimal:
                                    case SqlDbType.Float:
                                    case SqlDbType.Money:

                                        decimal.TryParse((String)Valor, out decimal decimalNumer);
                                        prm.Value = decimalNumer;
                                        break;
                                    case SqlDbType.Structured:
                                        prm.TypeName = TypeName;
                                        prm.Value = (DataTable)Valor;
                                        break;
                                    default:
                                        prm.Value = (String)Valor;
                                        break;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Desconectar o limpiar valores de configuración
        /// </summary>
        public void Dispose()
        {

            // Closes only this instance's own connection, so calling Dispose inside a pooled
            // transaction leaves that transaction's connection open.
            if (SQLConn != null && SQLConn.State == ConnectionState.Open)
            {
                SQLConn.Close();
            }

            if (cmd != null)
            {
                cmd = null;
            }

        }

        /// <summary>
        /// Ejecutar No query implica - TRUNCATE, DELETE, UPDATE, INSERT
        /// </summary>
        /// <param name="CloseConnetion">Dejar abierta la conexión segun parametro, si existe transacción habierta sera omitido</param>
        public void ExecuteNonQuery(Boolean CloseConnetion = true)
        {       
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException SQLException)
            {
                // A failure rolls back the pooled transaction for idSQLConn, if there is one; the
                // error-number mapping and catch order match SqlAD_.ExecuteNonQuery.
                CancelarTransaccion();
                String mensaje = "";

                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos" + SQLException.ToString();
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos: " + SQLException.ToString();
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                CancelarTransaccion();
                throw new Exception("Error no controlado: " + Exc.Message.ToString());
            }
            finally
            {
                // Dispose never touches the pooled connection, so CloseConnetion only affects the
                // instance's own connection.
                if(CloseConnetion)
                    Dispose();
            }
        }

        /// <summary>
        /// Ejecuta comando para obtener un conjunto de registros
        /// </summary>
        public DataSet ExecuteDataset()
        {
            try
            {
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                DataSet data = new DataSet();
                // Result sets land in "Tabla", "Tabla1" and so on; a failure here does not roll
                // back the pooled transaction.
                adapter.Fill(data, "Tabla");
                return data;
            }
            catch (SqlException SQLException)
            {
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos" + SQLException.ToString();
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos: " + SQLException.ToString();
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                throw new Exception("Error no controlado: " + Exc.Message.ToString());
            }
            finally
            {
                // cmd is cleared after every call, whether it succeeded or failed, so each further
                // execution needs Comando assigned again.
                Dispose();
            }
        }

        /// <summary>
        /// Ejecuta comando para obtener un conjunto de registros
        /// </summary>
        public DataTable ExecuteDataTable()
        {
            try
            {
                DataSet data = new DataSet();
                // As in SqlAD_, errors from ExecuteDataset arrive as Exception and are rethrown
                // with a second "Error no controlado: " prefix. Null means there was no result
                // set.
                data = ExecuteDataset();
                if (data.Tables.Count > 0)
                {
                    return data.Tables[0];
                }
                return null;
            }
            catch (SqlException SQLException)
            {
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos" + SQLException.ToString();
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos: " + SQLException.ToString();
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                throw new Exception("Error no controlado: " + Exc.Message.ToString());
            }
        }

        /// <summary>
        /// Ejecuta comando para obtener un conjunto de registros
        /// </summary>
        public SqlDataReader ExecuteReader()
        {
            try
            {
                // Closing the reader closes the connection the command used, except when the
                // command runs in a pooled transaction.
                SqlDataReader DataReader = cmd.ExecuteReader(cmd.Transaction != null ? CommandBehavior.Default : CommandBehavior.CloseConnection);
                // The reader is returned open and cmd is kept, so the caller must close the
                // reader. SQL errors get fixed messages without the exception text.
                return DataReader;
            }
            catch (SqlException SQLException)
            {
                String mensaje = "";
                if (SQLException.Number == 8152)
                {
                    mensaje = "Existen datos demasiados extensos, corrija el problema y vuelva a intentar";
                }
                else if (SQLException.Number == 2627)
                {
                    if (SQLException.Message.IndexOf("PRIMARY") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos clave, corrija el problema y vuelva a intentar";
                    }
                    else if (SQLException.Message.IndexOf("UNIQUE") != -1)
                    {
                        mensaje = "Error por intentar grabar valores duplicados en campos de valores únicos, corrija el problema y vuelva a intentar";
                    }
                    else
                    {
                        mensaje = "Error general en la base de datos";
                    }
                }
                else if (SQLException.Number == 515)
                {
                    mensaje = "Algunos datos no han sido ingresados y son necesario para completar la operación, corrija el problema y vuelva a intentar";
                }
                else
                {
                    mensaje = "Error general en la base de datos";
                }

                throw new Exception(mensaje);
            }
            catch (Exception Exc)
            {
                throw new Exception("ERROR no controlado " + Exc.Message.ToString());
            }
        }
    }
}
