/*
 * Entity for an account with name, email, password, cell number and a role string.
 */
namespace obtavex.Models
{
    public class user
    {
        public int Id { get; set; }
        public string uname { get; set; }
        public string email { get; set; }
        public string pass { get; set; }
        public string cell { get; set; }
        public string role { get; set; }
    }
}
