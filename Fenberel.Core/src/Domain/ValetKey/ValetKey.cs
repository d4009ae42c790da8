/*
 * Carries the valet key that authorizes a request: expiry, token id, user, client, allowed method
 * paths and evaluation results. It also holds a validation summary built from the key. All types
 * are [Serializable] and live in this assembly, which is what the binder in StringUtils.Unpack
 * accepts.
 */
using System;

namespace Fenberel.Core.Domain.ValetKey
{
    /// <summary>
    /// Almacena los datos del usuario, cliente, metodos, ttl y evaluaciones.
    /// </summary>
    [Serializable]
    public class ValetKey
    {
        /// <summary>
        /// ValidateValetKey compares this with DateTime.UtcNow, so it is meant to hold a UTC time.
        /// </summary>
        public DateTime TTL { get; set; }

        public Guid TokenId { get; set; }

        public Usuario Usuario { get; set; }

        public Cliente Cliente { get; set; }

        /// <summary>
        /// Matched exactly against the request path once that path is trimmed to start at "/api/".
        /// </summary>
        public string[] MetodosHabilitados { get; set; }

        public Evaluacion[] Evaluaciones { get; set; }
    }

    [Serializable]
    public class Usuario
    {
        public Guid Guid { get; set; }
        public string NombreDominio { get; set; }
        public string Legajo { get; set; }
        public string TipoUsuario { get; set; }
    }

    [Serializable]
    public class Cliente
    {
        public Guid Guid { get; set; }
        public string IdHost { get; set; }
    }

    [Serializable]
    public class Evaluacion
    {
        public string Nombre { get; set; }
        public bool PudoEvaluar { get; set; }
        public bool Resultado { get; set; }
    }

    /// <summary>
    /// Resumen de la validación del ValetKey
    /// </summary>
    [Serializable]
    public class ValetKeyValidation
    {
        /// <summary>
        /// True si pasó la validación
        /// </summary>
        public bool IsValid { get; set; }

        public Usuario Usuario { get; set; }

        public Cliente Cliente { get; set; }

        public Evaluacion[] Evaluaciones { get; set; }

        /// <summary>
        /// Starts invalid; IsValid has to be set explicitly once the checks pass.
        /// </summary>
        public ValetKeyValidation()
        {
            this.IsValid = false;
        }

        /// <summary>
        /// Copies references, so the summary shares the key's Usuario, Cliente and Evaluaciones
        /// objects; vk must not be null.
        /// </summary>
        public ValetKeyValidation(ValetKey vk)
        {
            this.IsValid = false;
            this.Usuario = vk.Usuario;
            this.Cliente = vk.Cliente;
            this.Evaluaciones = vk.Evaluaciones;
        }

        /// <summary>
        /// Refreshes the same three references and leaves IsValid untouched.
        /// </summary>
        public void LoadInformation(ValetKey vk)
        {
            this.Usuario = vk.Usuario;
            this.Cliente = vk.Cliente;
            this.Evaluaciones = vk.Evaluaciones;
        }
    }
}
