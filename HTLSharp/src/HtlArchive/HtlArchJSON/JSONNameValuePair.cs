namespace HTLSharp.HtlArchive.HtlArchJSON
{
    /// <summary>
    /// Holds one name and its value as strings, both starting empty.
    /// </summary>
    public class JSONNameValuePair
    {
        #region ===== public variables =====

        //the name in the key value pair
        public string first = string.Empty;

        //the value of that key in the key value pair
        public string second = string.Empty;

        #endregion
    }
}
