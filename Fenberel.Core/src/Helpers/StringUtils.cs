/*
 * Turns a base64 string back into an object graph with BinaryFormatter. A binder resolves each
 * type name in the stream and rejects those outside a fixed set.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.Mime;

using System.Xml.Serialization;

namespace Fenberel.Core.Helpers
{
    public static class StringUtils
    {
        /// <summary>
        /// Convert.FromBase64String throws FormatException on malformed input, and the caller
        /// receives an object that it must cast itself.
        /// </summary>
        public static object Unpack(this string packed)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(packed)))
            {
                var bformatter = new BinaryFormatter();
                bformatter.Binder = new TiposPermitidosBinder();
                return bformatter.Deserialize(stream);
            }
        }

        private sealed class TiposPermitidosBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the type from the assembly-qualified name without throwing, then strips
            /// array, pointer and by-ref wrappers, so int[] is judged as int. Accepted element
            /// types are: types from this assembly, primitives, string, Guid, DateTime, decimal and
            /// TimeSpan. Generic types from other assemblies, such as List&lt;string&gt;, are
            /// rejected.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var tipo = Type.GetType(typeName + ", " + assemblyName, false);
                if (tipo == null)
                {
                    throw new SerializationException("Tipo no permitido: " + typeName);
                }

                var tipoElemento = tipo;
                while (tipoElemento.HasElementType)
                {
                    tipoElemento = tipoElemento.GetElementType();
                }

                if (tipoElemento.Assembly == typeof(StringUtils).Assembly ||
                    tipoElemento.IsPrimitive ||
                    tipoElemento.IsEnum && tipoElemento.Assembly == typeof(StringUtils).Assembly ||
                    tipoElemento == typeof(string) ||
                    tipoElemento == typeof(Guid) ||
                    tipoElemento == typeof(DateTime) ||
                    tipoElemento == typeof(decimal) ||
                    tipoElemento == typeof(TimeSpan))
                {
                    return tipo;
                }

                throw new SerializationException("Tipo no permitido: " + typeName);
            }
        }
    }
}
