/*
 * Account data model made of plain auto-properties that raise no change notification. Country and
 * language are held as enum values.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.Models.Bases;

namespace Brirodor.Core.Models
{
    public class UserModel:BaseModel
    {
        public string UserId { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Email { get; set; }

        public CountriesCodeEnum Country { get; set; }

        public LanguagesEnum Languages { get; set; }

        public bool IsRememberMe { get; set; }
    }
}
