/*
 * Holds a CRM user record whose legajo is recomputed from domainname every time domainname is set.
 */
namespace Fenberel.Wrapper.Entidades
{
    using System;

    [Serializable]
    public class UsuarioCRM
    {
        private string _domainname = string.Empty;

        public UsuarioCRM()
        {
        }

        public Guid systemuserid { get; set; }
        public string tipoUsuario { get; set; }
        public string domainname {
            get { return _domainname; }
            // Uses the uppercased segment after the first backslash, so dom\ab12 gives AB12. A
            // value with no backslash after position 0 is uppercased whole. The value must not be
            // null.
            set { _domainname = value; legajo = value.IndexOf("\\") > 0 ? value.Split('\\')[1].ToUpper() : value.ToUpper(); }
        }
        public string legajo { get; set; }
    }
}
