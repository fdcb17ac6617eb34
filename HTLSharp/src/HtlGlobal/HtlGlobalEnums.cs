namespace HTLSharp.HtlGlobal
{
    /// <summary>
    /// Kind of a saveable object; the first member is the default.
    /// </summary>
    public enum HtlObjectType
    {
        HtlUnknownType = 0,
        HTL_USER_OBJECT_01 = 1
    }

    public enum HtlLockMode
    {
        ScopedLock = 0
    }

    /// <summary>
    /// Kind of a node in the archive tree.
    /// </summary>
    public enum HtlArchNodeType
    {
        NODE = 0,
        ELEMENT = 1,
        COMMENT = 2,
        PROCESS = 3
    }
}
