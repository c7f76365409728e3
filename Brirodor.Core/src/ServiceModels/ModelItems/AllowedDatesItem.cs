/*
 * Service item holding five dates as strings under their DataMember keys. Nothing here parses or
 * checks them, so any format the service sends passes through unchanged.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class AllowedDatesItem
    {
        [DataMember(Name = "firstday")]
        public string firstday { get; set; }

        [DataMember(Name = "today")]
        public string today { get; set; }

        [DataMember(Name = "verynextday")]
        public string verynextday { get; set; }

        [DataMember(Name = "nextday")]
        public string nextday { get; set; }

        [DataMember(Name = "lastday")]
        public string lastday { get; set; }
    }
}
