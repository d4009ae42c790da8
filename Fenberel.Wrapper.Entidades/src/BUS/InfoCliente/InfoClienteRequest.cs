/*
 * Holds product and holding descriptors for client requests: a requested product identified by
 * subsystem, product, subproduct and modifier codes with an optional ForzarOferta, a Tenencias
 * wrapper around exactly one Tenencia, and a two-field Cuenta. None of these types has a
 * constructor, so nested references start null and every string starts null. Codes and dates are
 * stored as text without validation.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    /// <summary>
    /// The four code strings together select a product; the type itself makes none of them
    /// required.
    /// </summary>
    public class ProductoSolicitado
    {
        private string codigoSubSistemaField;

        private string codigoProductoField;

        private string codigoSubProductoField;

        private string codigoModificadorField;

        /// <summary>
        /// Starts null; nothing here creates it, so readers should treat null as not set.
        /// </summary>
        private ForzarOferta forzarOfertaField;

        /// <remarks/>
        public string CodigoSubSistema
        {
            get
            {
                return this.codigoSubSistemaField;
            }
            set
            {
                this.codigoSubSistemaField = value;
            }
        }

        /// <remarks/>
        public string CodigoProducto
        {
            get
            {
                return this.codigoProductoField;
            }
            set
            {
                this.codigoProductoField = value;
            }
        }

        /// <remarks/>
        public string CodigoSubProducto
        {
            get
            {
                return this.codigoSubProductoField;
            }
            set
            {
                this.codigoSubProductoField = value;
            }
        }

        /// <remarks/>
        public string CodigoModificador
        {
            get
            {
                return this.codigoModificadorField;
            }
            set
            {
                this.codigoModificadorField = value;
            }
        }

        /// <remarks/>
        public ForzarOferta ForzarOferta
        {
            get
            {
                return this.forzarOfertaField;
            }
            set
            {
                this.forzarOfertaField = value;
            }
        }
    }

    /// <remarks/>
    public class Tenencias
    {
        /// <summary>
        /// A single reference, not a collection: one Tenencias carries at most one Tenencia.
        /// </summary>
        private Tenencia tenenciaField;

        /// <remarks/>
        public Tenencia Tenencia
        {
            get
            {
                return this.tenenciaField;
            }
            set
            {
                this.tenenciaField = value;
            }
        }
    }

    /// <remarks/>
    public class Tenencia
    {
        /// <summary>
        /// Spelled CodigoSubsistema here but CodigoSubSistema in ProductoSolicitado; name-matched
        /// mapping between the two must account for the different casing.
        /// </summary>
        private string codigoSubsistemaField;

        private string codigoProductoField;

        /// <summary>
        /// Likewise CodigoSubproducto here versus CodigoSubProducto in ProductoSolicitado.
        /// </summary>
        private string codigoSubproductoField;

        private string codigoModificadorField;

        private string codigoSectorField;

        /// <summary>
        /// The currency is a free string with no check against any list.
        /// </summary>
        private string monedaField;

        /// <summary>
        /// The opening date is held as text with an unchecked format.
        /// </summary>
        private string fechaAperturaField;

        /// <summary>
        /// Held as a string rather than bool, so any text is accepted.
        /// </summary>
        private string marcaRIField;

        /// <summary>
        /// The commercial product id is a string, so non-numeric values are allowed.
        /// </summary>
        private string idProductoComercialField;

        /// <remarks/>
        public string CodigoSubsistema
        {
            get
            {
                return this.codigoSubsistemaField;
            }
            set
            {
                this.codigoSubsistemaField = value;
            }
        }

        /// <remarks/>
        public string CodigoProducto
        {
            get
            {
                return this.codigoProductoField;
            }
            set
            {
                this.codigoProductoField = value;
            }
        }

        /// <remarks/>
        public string CodigoSubproducto
        {
            get
            {
                return this.codigoSubproductoField;
            }
            set
            {
                this.codigoSubproductoField = value;
            }
        }

        /// <remarks/>
        public string CodigoModificador
        {
            get
            {
                return this.codigoModificadorField;
            }
            set
            {
                this.codigoModificadorField = value;
            }
        }

        /// <remarks/>
        public string CodigoSector
        {
            get
            {
                return this.codigoSectorField;
            }
            set
            {
                this.codigoSectorField = value;
            }
        }

        /// <remarks/>
        public string Moneda
        {
            get
            {
                return this.monedaField;
            }
            set
            {
                this.monedaField = value;
            }
        }

        /// <remarks/>
        public string FechaApertura
        {
            get
            {
                return this.fechaAperturaField;
            }
            set
            {
                this.fechaAperturaField = value;
            }
        }

        /// <remarks/>
        public string MarcaRI
        {
            get
            {
                return this.marcaRIField;
            }
            set
            {
                this.marcaRIField = value;
            }
        }

        /// <remarks/>
        public string IdProductoComercial
        {
            get
            {
                return this.idProductoComercialField;
            }
            set
            {
                this.idProductoComercialField = value;
            }
        }
    }

    /// <remarks/>
    public class Cuenta
    {
        /// <summary>
        /// Tipo and Numero are free strings; no pairing or format rule is enforced.
        /// </summary>
        public string Tipo { get; set; }
        public string Numero { get; set; }
    }
}
