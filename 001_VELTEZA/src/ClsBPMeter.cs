/*
 * Models a record keyed by Vkont and Gpart with two nested collections, each wrapped in an object
 * whose only member is a results list. Result2 items carry Geraet values and Result3 items carry
 * contract fields; both repeat Vkont, the same key the parent holds.
 */
using System;
using System.Collections.Generic;

namespace VELTEZA
{
    public class ClsBPMeter
    {
        public string Vkont { get; set; }
        public string Gpart { get; set; }
        public NavCAtoMeter NavCAtoMeter { get; set; }
        public NavCatoContract NavCatoContract { get; set; }
    }

    public class NavCatoContract
    {
        public List<Result3> results { get; set; }
    }

    public class Result3
    {
        public string Vkont { get; set; }
        public string Vertrag { get; set; }
        public string Vbez { get; set; }
        public string Vkonto { get; set; }
        public string Sparte { get; set; }
        /// <summary>
        /// Non-nullable, so a missing value leaves DateTime.MinValue rather than null; the same
        /// holds for Auszdat.
        /// </summary>
        public DateTime Einzdat { get; set; }
        public DateTime Auszdat { get; set; }
        public string Partner { get; set; }
        public string Vstelle { get; set; }
        public string Bstatus { get; set; }
        public string Bstatustxt { get; set; }
    }

    public class Result2
    {
        public string Geraet { get; set; }
        public string Vkont { get; set; }
    }

    public class NavCAtoMeter
    {
        public List<Result2> results { get; set; }
    }
}
