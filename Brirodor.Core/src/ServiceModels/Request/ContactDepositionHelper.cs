/*
 * Plain carrier of the user id and the message text for a contact request.
 */
namespace Brirodor.Core.ServiceModels.Request
{
    public class ContactDepositionHelper
    {
        public string UserId { get; set; }
        public string EmailText { get; set; }
    }
}
