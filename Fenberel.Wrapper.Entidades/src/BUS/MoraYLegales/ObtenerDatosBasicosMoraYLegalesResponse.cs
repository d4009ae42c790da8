/*
 * Shapes the ObtenerDatosBasicosMoraYLegales response and its Datos payload. The parameterless
 * constructor prepares an empty result object and a Datos whose Mora and Legales are still null.
 * The Evento constructor fills Errors through Funciones.MappearError and takes the given result
 * object.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.BUS.MoraYLegales
{
    public class ObtenerDatosBasicosMoraYLegalesResponse
    {
        public ObtenerDatosBasicosMoraYLegalesResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.Datos = new Datos();
        }
        /// <summary>
        /// Datos stays null on this path, so check Errors or null before reading Datos.Mora.
        /// </summary>
        public ObtenerDatosBasicosMoraYLegalesResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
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
    /// <summary>
    /// This Datos belongs to the MoraYLegales namespace; an unrelated type also named Datos exists
    /// in PuntosQuiero, so code that imports both namespaces must qualify the name.
    /// </summary>
    [Serializable()]
    public class Datos
    {

        /// <summary>
        /// Both parts stay null until assigned; no constructor creates them.
        /// </summary>
        private DatosMora moraField;

        private DatosLegales legalesField;

        public DatosMora Mora
        {
            get
            {
                return this.moraField;
            }
            set
            {
                this.moraField = value;
            }
        }

        public DatosLegales Legales
        {
            get
            {
                return this.legalesField;
            }
            set
            {
                this.legalesField = value;
            }
        }
    }
}
