/*
 * Parcel status entry from the service. The Info setter normalises its input: null becomes empty,
 * and a value of exactly 15 characters is reshaped into a dotted, spaced and coloned layout. Other
 * fields are stored as given.
 */
using Brirodor.Core.Models.Bases;
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class StatusItem : BaseModel
    {
        private string _info;

        [DataMember(Name = "date")]
        public DateTime? Date { get; set; }

        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "depotinfo")]
        public string DepotInfo { get; set; }

        [DataMember(Name = "desc")]
        public string Desc { get; set; }

        [DataMember(Name = "info")]
        public string Info
        {
            get { return _info; }
            set
            {
                // Storing null as empty keeps the Length check below from throwing, so the getter
                // never returns null after a set.
                _info = value ?? string.Empty;

                // Only length 15 is reshaped, and the character at index 8 is dropped. Example:
                // ABCDEFGHIJKLMNO becomes ABCD.EF.GH JK:LM:NO. The 19-character result is not
                // reshaped again if assigned back.
                if (_info.Length == 15)
                {
                    var info = new StringBuilder();
                    info.Append(_info.Substring(0, 4));
                    info.Append(".");
                    info.Append(_info.Substring(4, 2));
                    info.Append(".");
                    info.Append(_info.Substring(6, 2));
                    info.Append(" ");
                    info.Append(_info.Substring(9, 2));
                    info.Append(":");
                    info.Append(_info.Substring(11, 2));
                    info.Append(":");
                    info.Append(_info.Substring(13, 2));

                    _info = info.ToString();
                }
            }
        }
    }
}
