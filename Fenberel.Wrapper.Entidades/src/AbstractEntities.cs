/*
 * Base for response envelopes that carry metadata, an error list and an untyped payload in Datum,
 * all null until set. Each protected constructor fills only one of the three, and the event-type
 * constructor builds its error list by handing a new Evento to Funciones.MappearError.
 */
using System.Collections.Generic;
using Fenberel.Wrapper.Entidades.Enums;

namespace Fenberel.Wrapper.Entidades
{
    public abstract class AbstractEntities : Interfaces.IEntities
    {
        private Meta _meta = null;
        public Meta Meta
        {
            get
            {
                return _meta;
            }
            set
            {
                _meta = value;
            }
        }
        private List<Errors> _errors = null;
        public List<Errors> Errors { 
            get 
            {
                return _errors;
            }
            set 
            {
                _errors = value;
            }
        }
        private object _datum = null;
        public object Datum
        {
            get
            {
                return _datum;
            }
            set
            {
                _datum = value;
            }
        }
        protected AbstractEntities() { }
        protected AbstractEntities(Meta meta)
        {
            _meta = meta;
        }
        protected AbstractEntities(List<Errors> errors)
        {
            _errors = errors;
        }
        protected AbstractEntities(object datum)
        {
            _datum = datum;
        }
        /// <summary>
        /// Lets a subclass start as an error response from an event type alone, with Meta and Datum
        /// left null.
        /// </summary>
        protected AbstractEntities(TipoEventoEnum tipoEventoEnum)
        {
            _errors = CargarError(tipoEventoEnum);
        }
        /// <summary>
        /// Public, so callers can build the same error list for an event type without constructing
        /// an entity.
        /// </summary>
        public List<Errors> CargarError(TipoEventoEnum tipoEventoEnum)
        {
            return Funciones.MappearError(new Evento(tipoEventoEnum));
        }
    }
}
