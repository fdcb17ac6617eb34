/*
 * Holds two public string fields, first and second, both starting empty rather than null.
 */
namespace HTLSharp.HtlArchive.HtlArchXDL
{
    public class XDLNameValuePair
    {
        public string first = string.Empty;
        public string second = string.Empty;
    }
}
