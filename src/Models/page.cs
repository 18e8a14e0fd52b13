/*
 * Entity for a named page with a text description.
 */
namespace obtavex.Models
{
    public class page
    {
        public int Id { get; set; }
        public string pname { get; set; }
        public string description { get; set; }
    }
}
