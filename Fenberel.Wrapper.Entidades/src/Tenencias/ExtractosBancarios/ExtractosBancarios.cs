/*
 * Types for bank statements: a statement list with its products, and a PDF wrapper that holds a
 * file as a string. ExtractosBancario takes Meta, Errors and a single statement payload from a
 * response. ExtractoBancarioPDF stores the response text itself as the file. Both have Evento
 * constructors that produce an error-only result.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios
{
    public class DatumExtractosBancario
    {
        public DatumExtractosBancario()
        {
        }

        public List<Statement> statement { get; set; }
        public object recall { get; set; }
    }

    public class ExtractoBancarioPDF
    {
        public ExtractoBancarioPDF()
        {
        }

        public ExtractoBancarioPDF(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public ExtractoBancarioPDF(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        /// <summary>
        /// The whole response string becomes the PDF's file as it is, next to a blank Meta; Errors
        /// stays null and nothing is read from the text.
        /// </summary>
        public ExtractoBancarioPDF(string response)
        {
            Meta = new Meta();
            Datum.Add(new PDF(response));

        }

        public Meta Meta { get; set; }

        /// <summary>
        /// The initializer runs before any constructor body, so Datum.Add above never meets a null
        /// list, and every instance starts with an empty list.
        /// </summary>
        public List<PDF> Datum { get; set; } = new List<PDF>();

        public List<Errors> Errors { get; set; }
    }



    public class ExtractosBancario
    {
        public ExtractosBancario()
        {

        }

        public ExtractosBancario(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public ExtractosBancario(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public ExtractosBancario(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            if (!Funciones.VerificarErrores(Errors))
            {                
                // Unlike the other wrappers, Datum here is one object rather than a list, so the
                // cast targets DatumExtractosBancario directly.
                Datum = (DatumExtractosBancario)Funciones.ObtenerSeccion(response, "dataExtractosBancario");
            }
        }

        public Meta Meta { get; set; }
        public DatumExtractosBancario Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }

    public class PDF
    {
        public PDF(string _file)
        {
            file = _file;
        }

        public string file { get; set; }
    }

    public class Product
    {
        public Product()
        {
        }

        public string number { get; set; }
        public string code { get; set; }
        public string code_sending_form { get; set; }
    }

    /// <summary>
    /// products is not created here and stays null until assigned.
    /// </summary>
    public class Statement
    {
        public Statement()
        {
        }

        public string folder { get; set; }
        public string date { get; set; }
        public List<Product> products { get; set; }
        public string bar_code { get; set; }
        public string form_code { get; set; }
    }
}
