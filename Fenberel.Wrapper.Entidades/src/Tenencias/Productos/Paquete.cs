/*
 * Defines the holdings result types. TenenciasRes is a serializable entity whose constructors hand
 * meta, errors, data or an event type to AbstractEntities; TenenciasResDatum carries package
 * groups and loose products side by side.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Productos
{
    using Fenberel.Wrapper.Entidades.Enums;
    using System;
    using System.Collections.Generic;
    [Serializable]
    public class TenenciasRes : AbstractEntities
    {
        /// <summary>
        /// The one constructor here that sets Meta and Errors itself, to a new Meta and an empty
        /// error list.
        /// </summary>
        public TenenciasRes()
        {
            Meta = new Meta();
            Errors = new List<Errors>();
        }
        public TenenciasRes(Meta meta)
            : base(meta)
        {
        }
        public TenenciasRes(List<Errors> errors)
            : base(errors)
        {
        }
        public TenenciasRes(object datum)
            : base(datum)
        {
        }
        public TenenciasRes(TipoEventoEnum tipoEventoEnum)
            : base(tipoEventoEnum)
        {
        }
    }

    public class TenenciasResDatum
    {
        /// <summary>
        /// Keeps the given list references, so later changes to those lists show through these
        /// properties.
        /// </summary>
        public TenenciasResDatum(List<Paquete> paquetes, List<Producto> productos)
        {
            PackagedProducts = paquetes;
            Products = productos;
        }

        public List<Paquete> PackagedProducts { get; set; }
        public List<Producto> Products { get; set; }
    }
}
