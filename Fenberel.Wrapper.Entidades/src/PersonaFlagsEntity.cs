/*
 * Typed response envelope for a person's two boolean flags. Its constructor creates Meta, Datum
 * and an empty error list, so none of them starts null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades
{
    public class PersonaFlagsEntity
    {
        public PersonaFlagsEntity()
        {
            Meta = new Meta();
            Datum = new PersonaFlags();
            Errors = new List<Errors>();
        }
        public Meta Meta { get; set; }
        public PersonaFlags Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }

    public class PersonaFlags
    {
        public bool EsCumpleanos { get; set; }
        public bool EsFamoso { get; set; }
    }
}
