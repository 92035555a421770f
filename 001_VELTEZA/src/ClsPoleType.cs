namespace VELTEZA
{
    /// <summary>
    /// One pole of the street-light reply: id, pole number, latitude, longitude, landmark, distance.
    /// </summary>
    public class ClsPoleType
    {
        public string Dummy1 { get; set; }
        public string Dummy2 { get; set; }
        public string Dummy3 { get; set; }
        public string Dummy4 { get; set; }
        public string Dummy5 { get; set; }
        public string Dummy6 { get; set; }
    }
}
