/*
 * Entity for a property listing with location, size, price, contact details, an image field and
 * the time it was added.
 */
using System;

namespace obtavex.Models
{
    public class property
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string pimage { get; set; }
        public int uid { get; set; }
        /// <summary>
        /// Bathrooms, Bedrooms and Area are strings, so sorting or comparing them is textual, not
        /// numeric.
        /// </summary>
        public string Bathrooms { get; set; }
        public DateTime timeadded { get; set; }
        public string status { get; set; }
        public string purpose { get; set; }
        public string city { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Price is a whole number with no fractional part.
        /// </summary>
        public int price { get; set; }
        public string Bedrooms { get; set; }
        public string Area { get; set; }
        public string Unit { get; set; }
        public string pAddress { get; set; }
        public string Contact_Person { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string cell { get; set; }
        public string fax { get; set; }
    }
}
