/*
 * A single error entry made of a code, detail text, a Source pointer and a list of meta strings.
 */
using Fenberel.Wrapper.Entidades.Enums;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades
{
    public class Errors
    {
        public string code { get; set; }
        public string detail { get; set; }
        public Source source { get; set; }
        public List<string> meta { get; set; }
    }
}
