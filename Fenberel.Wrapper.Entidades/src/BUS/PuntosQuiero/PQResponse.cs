/*
 * Response for ObtenerContratoFidelizacionPorIdCliente and its nested payload: Datos holds a
 * DatosContratoFidelizacion, which holds DatosContratoFidelizacionPuntos, which holds a
 * DatosContratoFidelizacionPuntosVencimiento. The parameterless response constructor creates Datos
 * but nothing below it, so ContratoFidelizacion and each deeper level stay null until assigned.
 * The Evento constructor fills Errors and leaves Datos null.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.BUS.PuntosQuiero
{
    /// <summary>
    /// Shares its simple name with MoraYLegales.Datos, but the two are unrelated types, so a file
    /// that imports both namespaces must qualify which one it means.
    /// </summary>
    [Serializable()]
    public class Datos
    {

        private DatosContratoFidelizacion contratoFidelizacionField;

        public DatosContratoFidelizacion ContratoFidelizacion
        {
            get
            {
                return this.contratoFidelizacionField;
            }
            set
            {
                this.contratoFidelizacionField = value;
            }
        }
    }
    [Serializable()]
    public class DatosContratoFidelizacion
    {

        /// <summary>
        /// Contract id and state are strings; no allowed values are checked.
        /// </summary>
        private string idContratoField;

        private string estadoField;

        private DatosContratoFidelizacionPuntos puntosField;

        public string IdContrato
        {
            get
            {
                return this.idContratoField;
            }
            set
            {
                this.idContratoField = value;
            }
        }
        public string Estado
        {
            get
            {
                return this.estadoField;
            }
            set
            {
                this.estadoField = value;
            }
        }
        /// <summary>
        /// Null until assigned; check it before reading Puntos.Disponibles.
        /// </summary>
        public DatosContratoFidelizacionPuntos Puntos
        {
            get
            {
                return this.puntosField;
            }
            set
            {
                this.puntosField = value;
            }
        }
    }
    [Serializable()]
    public class DatosContratoFidelizacionPuntos
    {

        /// <summary>
        /// The three counts are ints that default to 0. Nothing enforces that Disponibles is at
        /// most Total, and values beyond the int range cannot be held.
        /// </summary>
        private int totalField;

        private int disponiblesField;

        private int calificacionField;

        private DatosContratoFidelizacionPuntosVencimiento vencimientoField;

        public int Total
        {
            get
            {
                return this.totalField;
            }
            set
            {
                this.totalField = value;
            }
        }
        public int Disponibles
        {
            get
            {
                return this.disponiblesField;
            }
            set
            {
                this.disponiblesField = value;
            }
        }
        public int Calificacion
        {
            get
            {
                return this.calificacionField;
            }
            set
            {
                this.calificacionField = value;
            }
        }
        /// <summary>
        /// Also null until assigned, one more level to check.
        /// </summary>
        public DatosContratoFidelizacionPuntosVencimiento Vencimiento
        {
            get
            {
                return this.vencimientoField;
            }
            set
            {
                this.vencimientoField = value;
            }
        }
    }
    [Serializable()]
    public class DatosContratoFidelizacionPuntosVencimiento
    {

        /// <summary>
        /// DateTime fields default to DateTime.MinValue, so an unset date shows as that value, not
        /// as null.
        /// </summary>
        private System.DateTime fechaInactividadField;

        private System.DateTime fechaProximoVencimientoField;

        /// <summary>
        /// Stored as given, not computed from the dates.
        /// </summary>
        private int puntosAVencerField;

        /// <summary>
        /// DataType date makes XmlSerializer read and write only the date part: any time of day is
        /// dropped on output, and a value read back has the time 00:00.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime FechaInactividad
        {
            get
            {
                return this.fechaInactividadField;
            }
            set
            {
                this.fechaInactividadField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime FechaProximoVencimiento
        {
            get
            {
                return this.fechaProximoVencimientoField;
            }
            set
            {
                this.fechaProximoVencimientoField = value;
            }
        }

        public int PuntosAVencer
        {
            get
            {
                return this.puntosAVencerField;
            }
            set
            {
                this.puntosAVencerField = value;
            }
        }
    }
    /// <summary>
    /// Built like the MoraYLegales response: Datos, Errors and QUATEVOResultadoOperacion behind
    /// field-backed properties.
    /// </summary>
    public class ObtenerContratoFidelizacionPorIdClienteResponse
    {
        public ObtenerContratoFidelizacionPorIdClienteResponse(){
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.Datos = new Datos();
        }
        /// <summary>
        /// Datos stays null on this path, so check Errors or null before reading
        /// Datos.ContratoFidelizacion.
        /// </summary>
        public ObtenerContratoFidelizacionPorIdClienteResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }


        private Datos datosField;

        private List<Errors> errorsField;

        private QUATEVOResultadoOperacion quatevoResultadoOperacionField;

        public Datos Datos
        {
            get
            {
                return this.datosField;
            }
            set
            {
                this.datosField = value;
            }
        }

        public List<Errors> Errors
        {
            get
            {
                return this.errorsField;
            }
            set
            {
                this.errorsField = value;
            }
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion
        {
            get
            {
                return this.quatevoResultadoOperacionField;
            }
            set
            {
                this.quatevoResultadoOperacionField = value;
            }
        }
    }
}
