/*
 * Request with officer and person ids and a Filtro that the constructor creates.
 * respuesta_campanias_por_oficial starts at 0, while Filtro's three lists start null.
 * Additional_Data holds key and value pairs, unlike the name, type and value shape of
 * AdditionalData.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class CampaniasPorOficialRequest
    {
        public CampaniasPorOficialRequest()
        {
            filtro = new Filtro();
        }
        public int respuesta_campanias_por_oficial { get; set; } = 0;
        public string officer_id { get; set; }
        public string person_id { get; set; }

        public Filtro filtro { get; set; }
    }

    public class Filtro
    {
        public List<string> campaigns_code { get; set; }
        public List<string> objetives { get; set; }
        public List<Additional_Data> additional_data { get; set; }
    }

    public class Additional_Data
    {
        public string key { get; set; }
        public string value { get; set; }
    }
}
