/*
 * Groups a list of Opcione entries under one AtributoPadre string.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class ValoresOpcionales
    {
        public string AtributoPadre { get; set; }
        public List<Opcione> Opciones { get; set; }
    }
}
