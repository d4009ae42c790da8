/*
 * Response of the ResultadoNeto call: one TvaMedidasSmrt record with Errors and Meta. The default
 * constructor fills Meta with fixed method and operation strings. The Evento constructor sets only
 * Errors through Funciones.MappearError, leaving Meta and the record null. TvaMedidasSmrt keeps
 * each figure in a backing field behind a plain property.
 */
namespace Fenberel.Wrapper.Entidades.WSH.ResultadoNeto
{
    using Fenberel.Wrapper.Entidades.Enums;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class ResultadoNetoResponse
    {
        /// <summary>
        /// Only Meta is set on this path; Errors and TvaMedidasSmrt stay null.
        /// </summary>
        public ResultadoNetoResponse()
        {
            Meta = new Meta();
            Meta.method = "http://www.informatica.com/wsdl/";
            Meta.operation = "WS_TVA_MEDIDAS_SMRT";
        }

        /// <summary>
        /// Meta stays null here, unlike with the default constructor, so code reading
        /// Meta.operation must check for null.
        /// </summary>
        public ResultadoNetoResponse(Evento evento)
        {
            Errors = Funciones.MappearError(evento);
        }

        public TvaMedidasSmrt TvaMedidasSmrt { get; set; }
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
    }

    /// <summary>
    /// One record for a year, month and HOST_ID, holding the decimals IOB, INGRESO_FINANCIERO,
    /// INGRESO_NO_FINANCIERO, EGRESO_FINANCIERO, EGRESO_NO_FINANCIERO and RESULTADO_NETO.
    /// RESULTADO_NETO is stored as set; nothing here derives it from the other figures.
    /// </summary>
    public class TvaMedidasSmrt
    {
        /// <summary>
        /// ANIO and MES are ints, while the request carries MIS_YEAR and MIS_MONTH as strings, so
        /// the two sides differ in type.
        /// </summary>
        private int aNIOField;

        private int mESField;

        /// <summary>
        /// A long rather than an int, so ids above 2,147,483,647 fit.
        /// </summary>
        private long hOST_IDField;

        /// <summary>
        /// All money fields are decimal, so they hold exact base-ten values and default to 0m when
        /// unset.
        /// </summary>
        private decimal iOBField;

        private decimal iNGRESO_FINANCIEROField;

        private decimal iNGRESO_NO_FINANCIEROField;

        private decimal eGRESO_FINANCIEROField;

        private decimal eGRESO_NO_FINANCIEROField;

        private decimal rESULTADO_NETOField;

        public int ANIO
        {
            get
            {
                return this.aNIOField;
            }
            set
            {
                this.aNIOField = value;
            }
        }

        public int MES
        {
            get
            {
                return this.mESField;
            }
            set
            {
                this.mESField = value;
            }
        }

        public long HOST_ID
        {
            get
            {
                return this.hOST_IDField;
            }
            set
            {
                this.hOST_IDField = value;
            }
        }

        public decimal IOB
        {
            get
            {
                return this.iOBField;
            }
            set
            {
                this.iOBField = value;
            }
        }

        public decimal INGRESO_FINANCIERO
        {
            get
            {
                return this.iNGRESO_FINANCIEROField;
            }
            set
            {
                this.iNGRESO_FINANCIEROField = value;
            }
        }

        public decimal INGRESO_NO_FINANCIERO
        {
            get
            {
                return this.iNGRESO_NO_FINANCIEROField;
            }
            set
            {
                this.iNGRESO_NO_FINANCIEROField = value;
            }
        }

        public decimal EGRESO_FINANCIERO
        {
            get
            {
                return this.eGRESO_FINANCIEROField;
            }
            set
            {
                this.eGRESO_FINANCIEROField = value;
            }
        }

        public decimal EGRESO_NO_FINANCIERO
        {
            get
            {
                return this.eGRESO_NO_FINANCIEROField;
            }
            set
            {
                this.eGRESO_NO_FINANCIEROField = value;
            }
        }

        public decimal RESULTADO_NETO
        {
            get
            {
                return this.rESULTADO_NETOField;
            }
            set
            {
                this.rESULTADO_NETOField = value;
            }
        }
    }
}
