/*
 * Carrier of a user id and an optional Direction, which is null when unset.
 */
namespace Brirodor.Core.ServiceModels.Request
{
    public class GetRegisteredParcelsHelper
    {
        public string UserId { get; set; }
        public int? Direction { get; set; }
    }
}
