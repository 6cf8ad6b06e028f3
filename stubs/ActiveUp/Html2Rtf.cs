// Stand-in for ActiveUp Html2Rtf (ActiveUp.Utils), written from its caller Listagem.HtmlToRTF.
// The licence check stays in force: no licence key can be checked here, so Parse always refuses.
using System.ComponentModel;

namespace ActiveUp.Utils
{
    public static class LicenseInfo
    {
        public static string License { get; set; }
    }

    public class Html2Rtf
    {
        public string Parse(string html)
        {
            throw new LicenseException(typeof(Html2Rtf), this, "The ActiveUp Html2Rtf license is not valid.");
        }
    }
}
