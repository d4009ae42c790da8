/*
 * Holds the pointer string that locates the source of an error.
 */
namespace Fenberel.Wrapper.Entidades
{
    public class Source
    {
        public string pointer { get; set; }
    }
}
