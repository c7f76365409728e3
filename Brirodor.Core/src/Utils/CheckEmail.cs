/*
 * Matches an email address whose domain ends in one or more dot-separated parts of two or three
 * word characters.
 */
using System.Text.RegularExpressions;


namespace Brirodor.Core.Utils
{
    public static class CheckEmail
    {
        public static bool CheckEmailAddress(string emailAddress)
        {
            var r = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
            var m = r.Match(emailAddress);
            return m.Success;
        }
    }
}
