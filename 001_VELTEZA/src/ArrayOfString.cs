/*
 * Wraps one list; the @ lets the keyword string name the property.
 */
using System.Collections.Generic;

namespace VELTEZA
{
    public class ArrayOfString
    {
        public List<string> @string { get; set; }
    }
}
