using HTLSharp.HtlBase;

namespace HTLSharp.HtlArchive
{
    /// <summary>
    /// Creates the items that the containers load, by the type name found in the archive.
    /// </summary>
    public class HtlBaseCreator
    {
        /// <summary>
        /// Returns a fresh copy of the prototype registered in HtlBaseFactory under strType when it
        /// is a T. An unknown name or another type gives default(T), so a container of a plain type
        /// such as int still loads, its value filled in by GetMemVar.
        /// </summary>
        public static T Create<T>(string strType)
        {
            HtlBase.HtlBase objNew = HtlBaseFactory.CreateInstance(strType);
            if (objNew is T)
            {
                return (T)(object)objNew;
            }
            return default(T);
        }
    }
}
