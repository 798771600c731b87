/*
 * Declares the contact details kept for one party: identity, company, phone, email, address, web
 * site, and a logo with a created flag.
 */
namespace ModelInterface
{
    public interface IPersonContact
    {
        int Id { get; set; }
        string CompanyName { get; set; }
        string Name { get; set; }
        string Email { get; set; }
        string Phone { get; set; }
        string Address { get; set; }
        string WebSite { get; set; }
        string Logo { get; set; }
        bool IsCreatedLogo { get; set; }
    }
}
