/*
 * Holds a user's id, name and email address.
 */
namespace NORDALIN
{
    public class EcmUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
