/*
 * Flattens Dataverse query results into entities whose attribute values are plain .NET values.
 * ColleccionDeEntidades copies every attribute of every entity through NormalizarAtributo. That
 * method switches on the runtime type name and recurses until it reaches a type it keeps as is.
 * Option sets become their int, lookups become the referenced id as a string, aliased values are
 * unwrapped and Guids become strings.
 */
using Microsoft.Xrm.Sdk;
using System;
using System.Collections.Generic;

namespace Fenberel.Core.Helpers
{
    public static class NormalizadorAtributos
    {
        /// <summary>
        /// Returns the pair unchanged for null values, for the listed simple types and for any type
        /// not listed. Money counts as simple, so it stays a Money object. For a wrapper type it
        /// builds a new pair with the inner value and normalizes that again. For example, an
        /// EntityReference yields its Guid, and the next pass turns it into a string. An
        /// AliasedValue wrapping an OptionSetValue of 3 yields the int 3 after three passes.
        /// </summary>
        private static KeyValuePair<string, object> NormalizarAtributo(KeyValuePair<string, object> atributo)
        {

            if (atributo.Value == null)
            {
                return atributo;
            }

            // Matching uses the short type name, so any type whose Name equals one of these
            // strings is handled the same way, whatever its namespace.
            var tipoAtributo = atributo.Value.GetType().Name;
            var esTipoPeudoPrimitivo = tipoAtributo == "Double" ||
                        tipoAtributo == "Boolean" ||
                        tipoAtributo == "String" ||
                        tipoAtributo == "Int32" ||
                        tipoAtributo == "Decimal" ||
                        tipoAtributo == "DateTime" ||
                        tipoAtributo == "Money";

            var nuevoAtributo = new KeyValuePair<string, object>();
            switch (tipoAtributo)
            {
                case "Double":
                case "Money":
                case "Boolean":
                case "String":
                case "Int32":
                case "Decimal":
                case "DateTime":
                    nuevoAtributo = new KeyValuePair<string, object>(atributo.Key, atributo.Value);
                    break;
                case "Guid":
                    nuevoAtributo =
                        new KeyValuePair<string, object>(atributo.Key, atributo.Value.ToString());
                    break;
                case "AliasedValue":
                    nuevoAtributo =
                        new KeyValuePair<string, object>(atributo.Key, ((AliasedValue)atributo.Value).Value);
                    break;
                case "OptionSetValue":
                    nuevoAtributo =
                        new KeyValuePair<string, object>(atributo.Key, ((OptionSetValue)atributo.Value).Value);
                    break;
                case "EntityReference":
                    nuevoAtributo =
                        new KeyValuePair<string, object>(atributo.Key, ((EntityReference)atributo.Value).Id);
                    break;
                default:
                    return atributo;
            }

            // Simple types return the original pair; every converted case recurses, so nested
            // wrappers are unwrapped completely.
            if (!esTipoPeudoPrimitivo)
            {
                return NormalizarAtributo(nuevoAtributo);
            }
            else
            {
                return atributo;
            }
        }

        /// <summary>
        /// The copies carry attributes only: the new Entity gets no logical name or id, and
        /// formatted values are not copied. Keys are added once each, exactly as in the source
        /// entity.
        /// </summary>
        public static List<Entity> ColleccionDeEntidades(EntityCollection colleccionDeEntidades)
        {
            var retorno = new List<Entity>();
            foreach (Entity entity in colleccionDeEntidades.Entities)
            {
                var nuevaEntidad = new Entity();
                foreach (var atributo in entity.Attributes)
                {
                    nuevaEntidad.Attributes.Add(NormalizarAtributo(atributo));
                }

                retorno.Add(nuevaEntidad);
            }

            return retorno;
        }
    }
}
