/*
 * Carrier of a pclid, a user id and a Fdspwd value, used to build two kinds of delReq request.
 */
namespace Brirodor.Core.ServiceModels.Request
{
    public class GetFdsPclsDatasHelper
    {
        public string PclId { get; set; }
        public string UserId { get; set; }
        public string Fdspwd { get; set; }
    }
}
