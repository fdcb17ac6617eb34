/*
 * Models one element node of a tree-shaped archive. Each element owns four ordered lists
 * (attributes, comments, processes and child elements) and has the same family of add, delete,
 * sort, count, lookup and indexed-access methods for each list. Name lookups and deletions scan a
 * list from the front with an exact string comparison and act on the first match only. Most
 * mutators return 1 for success, 0 when there is nothing to do or nothing is found, and -1 when an
 * exception is caught; lookups return null or false instead. UpdateIndexes walks the element tree
 * recursively and writes each node's level and row from its list position, so it must be run again
 * after any add, delete or sort for those values to stay current.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using HTLSharp.HtlBase;
using HTLSharp.HtlGlobal;

namespace HTLSharp.HtlArchive
{
    /// <summary>
    /// An element is itself an HtlNode, so it carries the inherited name, value, level and row
    /// fields that this class writes. No add method checks for duplicates, so the same node may be
    /// placed in more than one list or added to one list twice.
    /// </summary>
    public class HtlElement : HtlNode
    {
        /// <summary>
        /// 存放属性的数组
        /// </summary>
        protected List<HtlAttribute> m_arrPtrAttributes;
        /// <summary>
        /// 存放注释的数组
        /// </summary>
        protected List<HtlComment> m_arrPtrComments;
        /// <summary>
        /// 存放规程的数组
        /// </summary>
        protected List<HtlProcess> m_arrPtrProcesses;
        /// <summary>
        /// 存放元素的数组
        /// </summary>
        protected List<HtlElement> m_arrPtrSubElements;

        protected int m_intCurrAttributeIndex;
        protected int m_intCurrCommentIndex;
        protected int m_intCurrProcessIndex;
        protected int m_intCurrElementIndex;
        //-------------------------------------------------------------------------------
        /// <summary>
        /// 该元素是否为根节点，每个只有一个根节点
        /// </summary>
        protected bool m_blnRootNode;
        /// <summary>
        /// 是否为空节点，为了便利访问方便建立的，防止遍历多版本时出错
        /// </summary>
        protected bool m_blnNullNode;

        /// <summary>
        /// Creates an element with no parent. The four lists start empty, so every Count method
        /// returns 0 and every lookup returns null or false until something is added.
        /// </summary>
        public HtlElement()
             : base(null)
        {
            // The lists are created here and never replaced later, so the other members can rely
            // on them not being null. Clear and the DeleteAll methods only empty them.
            m_arrPtrAttributes = new List<HtlAttribute>();
            m_arrPtrComments = new List<HtlComment>();
            m_arrPtrProcesses = new List<HtlProcess>();
            m_arrPtrSubElements = new List<HtlElement>();

            // Name and value start empty rather than null, so a name lookup for string.Empty in a
            // parent's list will match a freshly created element that has not been renamed.
            m_strName = string.Empty;
            m_strValue = string.Empty;

            // Each element gets its own Htl3DIndex object, and its node type is set to ELEMENT the
            // same way in both constructors.
            m_objIndex = new Htl3DIndex();
            m_objNodeType = HtlArchNodeType.ELEMENT;
        }

        /// <summary>
        /// Same setup as the parameterless constructor, except that the parent reference is passed
        /// to the base class. AddSubElement() uses this overload with the current element, so the
        /// children it creates already point back to their parent.
        /// </summary>
        public HtlElement(HtlNode ptrParent)
            : base(ptrParent)
        {
            m_arrPtrAttributes = new List<HtlAttribute>();
            m_arrPtrComments = new List<HtlComment>();
            m_arrPtrProcesses = new List<HtlProcess>();
            m_arrPtrSubElements = new List<HtlElement>();

            m_strName = string.Empty;
            m_strValue = string.Empty;

            m_objIndex = new Htl3DIndex();
            m_objNodeType = HtlArchNodeType.ELEMENT;
        }
        //================================================================
        public void Clear()
        {
            // Empties all four child lists in one call but leaves name, value, the index object
            // and the root and null flags untouched. Unlike the DeleteAll methods it returns
            // nothing.
            m_arrPtrAttributes.Clear();
            m_arrPtrComments.Clear();
            m_arrPtrProcesses.Clear();
            m_arrPtrSubElements.Clear();
        }
        //================================================================
        public HtlAttribute AddAttribute()
        {
            // Creates the attribute with this element as its parent, appends it at the end of the
            // list, and returns the new object so the caller can fill in its name and value. Its
            // level and row are written only when UpdateIndexes runs.
            HtlAttribute attr = new HtlAttribute(this);
            m_arrPtrAttributes.Add(attr);
            return attr;
        }

        /// <summary>
        /// Appends an attribute the caller already built. Returns 0 and changes nothing for null,
        /// and 1 otherwise. No parent is assigned here. An attribute whose name is already present
        /// is still added, after which name lookups only find the earlier one.
        /// </summary>
        public int AddAttribute(HtlAttribute ptrAttrib)
        {
            if (ptrAttrib == null)
                return 0;

            m_arrPtrAttributes.Add(ptrAttrib);

            return 1;
        }

        /// <summary>
        /// Removes only the first attribute whose name equals strName and returns 1. Returns 0 when
        /// the list is empty or no name matches, and -1 if an exception is caught. For example,
        /// with names [a, b, a], deleting "a" leaves [b, a].
        /// </summary>
        public int DeleteAttribute(string strName)
        {
            // Reading the count once works here because the loop returns as soon as it removes an
            // item, so the list never shrinks while the loop is still running.
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    // string.Equals with two string arguments compares ordinally and
                    // case-sensitively and treats two nulls as equal, so a null strName matches
                    // only an attribute whose name is null.
                    string strCheck = this.m_arrPtrAttributes.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        this.m_arrPtrAttributes.RemoveAt(i);
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                // A caught exception is reported as -1 rather than rethrown, so callers must check
                // the return value to tell a failure from not-found (0).
                return -1;
            }
        }

        /// <summary>
        /// Index-based removal. Indexes below 0, or at or past the count, return 0 instead of
        /// throwing. Removing shifts every later attribute down one place, so rows written by
        /// UpdateIndexes are stale afterwards.
        /// </summary>
        public int DeleteAttribute(int index)
        {
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    this.m_arrPtrAttributes.RemoveAt(index);
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// A 0 here means the list was already empty, not a failure. Otherwise the method empties
        /// the list and returns 1.
        /// </summary>
        public int DeleteAllAttributes()
        {
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                this.m_arrPtrAttributes.Clear();

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Orders attributes in place with HtlNodeComparer and returns 1, or -1 if the comparer
        /// throws. List.Sort is not stable, so attributes that compare equal may swap places. Rows
        /// must be refreshed with UpdateIndexes afterwards.
        /// </summary>
        public int SortAttributes()
        {
            try
            {
                HtlNodeComparer comparer = new HtlNodeComparer();
                m_arrPtrAttributes.Sort(comparer);

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        public int CountAttributes()
        {
            return m_arrPtrAttributes.Count;
        }

        public bool HasAttributes()
        {
            return m_arrPtrAttributes.Count > 0;
        }

        /// <summary>
        /// Same first-match scan as GetAttribute(string), but returns only whether a match exists.
        /// An empty list and a caught exception both yield false.
        /// </summary>
        public bool DoesAttributeExist(string strName)
        {
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return false;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrAttributes.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return true;
                    }
                }
                return false; ;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first attribute named strName. Returns null when the list is empty, nothing
        /// matches or an exception is caught, so null alone does not say which case occurred.
        /// </summary>
        public HtlAttribute GetAttribute(string strName)
        {
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return null;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrAttributes.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return this.m_arrPtrAttributes.ElementAt(i);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //=============================================
        public HtlAttribute GetAttribute(int index)
        {
            // Position-based lookup. An out-of-range index returns null instead of throwing.
            // ElementAt on a List uses its indexer, so this is direct access rather than a walk.
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return null;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrAttributes.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //==============================================
        public HtlAttribute AtAttribute(int index)
        {
            // Gives the same result as GetAttribute(int) for every index: null for an empty list
            // or an index outside 0 to count minus one, otherwise the attribute at that position.
            int intCount = this.m_arrPtrAttributes.Count;
            if (intCount <= 0)
                return null;

            try
            {

                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrAttributes.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //================================================================
        public HtlComment AddComment()
        {
            // Works like AddAttribute(): the new comment gets this element as its parent and is
            // appended last.
            HtlComment comment = new HtlComment(this);
            m_arrPtrComments.Add(comment);
            return comment;
        }

        /// <summary>
        /// Accepts an existing comment under the parameter name ptrAttrib. Null returns 0; anything
        /// else is appended, duplicates included, and returns 1.
        /// </summary>
        public int AddComment(HtlComment ptrAttrib)
        {
            if (ptrAttrib == null)
                return 0;

            m_arrPtrComments.Add(ptrAttrib);

            return 1;
        }

        /// <summary>
        /// Comments are matched by their node name (m_strName), using the same first-match and
        /// 1/0/-1 rules as DeleteAttribute(string).
        /// </summary>
        public int DeleteComment(string strName)
        {
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrComments.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        this.m_arrPtrComments.RemoveAt(i);
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Out-of-range indexes return 0. A removal shifts later comments down one place.
        /// </summary>
        public int DeleteComment(int index)
        {
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    this.m_arrPtrComments.RemoveAt(index);
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns 0 if the comment list was already empty and 1 if it was emptied.
        /// </summary>
        public int DeleteAllComments()
        {
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                this.m_arrPtrComments.Clear();

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Sorts comments with the same comparer as the other lists. UpdateIndexes does not touch
        /// comments, so their rows are not renumbered after sorting.
        /// </summary>
        public int SortComments()
        {
            try
            {
                HtlNodeComparer comparer = new HtlNodeComparer();
                m_arrPtrComments.Sort(comparer);

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        public int CountComments()
        {
            return m_arrPtrComments.Count;
        }

        public bool HasComments()
        {
            return m_arrPtrComments.Count > 0;
        }

        /// <summary>
        /// False covers an empty list, no match and a caught exception alike.
        /// </summary>
        public bool DoesCommentExist(string strName)
        {
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return false;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrComments.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return true;
                    }
                }
                return false; ;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first comment whose name equals strName, compared case-sensitively, or null.
        /// </summary>
        public HtlComment GetComment(string strName)
        {
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return null;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrComments.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return this.m_arrPtrComments.ElementAt(i);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //=============================================
        public HtlComment GetComment(int index)
        {
            // Returns null for an empty list or an index outside the valid range.
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return null;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrComments.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //==============================================
        public HtlComment AtComment(int index)
        {
            // Behaves exactly like GetComment(int).
            int intCount = this.m_arrPtrComments.Count;
            if (intCount <= 0)
                return null;

            try
            {

                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrComments.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //================================================================
        public HtlProcess AddProcess()
        {
            // Creates a process node owned by this element, appends it, and returns it for the
            // caller to fill in.
            HtlProcess pro = new HtlProcess(this);
            m_arrPtrProcesses.Add(pro);
            return pro;
        }

        /// <summary>
        /// Null returns 0. Any other process is appended without a parent or duplicate check and
        /// returns 1.
        /// </summary>
        public int AddProcess(HtlProcess ptrAttrib)
        {
            if (ptrAttrib == null)
                return 0;

            m_arrPtrProcesses.Add(ptrAttrib);

            return 1;
        }

        /// <summary>
        /// Removes only the first process with a matching name. Later processes with the same name
        /// stay in the list.
        /// </summary>
        public int DeleteProcess(string strName)
        {
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrProcesses.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        this.m_arrPtrProcesses.RemoveAt(i);
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns 0 for an index outside 0 to count minus one, and 1 after the removal.
        /// </summary>
        public int DeleteProcess(int index)
        {
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    this.m_arrPtrProcesses.RemoveAt(index);
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Empties the process list. Returns 0 if it was already empty and 1 otherwise.
        /// </summary>
        public int DeleteAllProcesss()
        {
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                this.m_arrPtrProcesses.Clear();

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Sorts processes in place. As with comments, UpdateIndexes does not renumber processes,
        /// so their new order shows only in the list order.
        /// </summary>
        public int SortProcesss()
        {
            try
            {
                HtlNodeComparer comparer = new HtlNodeComparer();
                m_arrPtrProcesses.Sort(comparer);

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        public int CountProcesses()
        {
            return m_arrPtrProcesses.Count;
        }

        public bool HasProcesses()
        {
            return m_arrPtrProcesses.Count > 0;
        }

        /// <summary>
        /// Returns false for an empty list, no match or a caught exception.
        /// </summary>
        public bool DoesProcessExist(string strName)
        {
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return false;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrProcesses.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return true;
                    }
                }
                return false; ;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first process named strName, or null.
        /// </summary>
        public HtlProcess GetProcess(string strName)
        {
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return null;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrProcesses.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return this.m_arrPtrProcesses.ElementAt(i);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //=============================================
        public HtlProcess GetProcess(int index)
        {
            // Returns null rather than throwing for any index outside the list.
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return null;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrProcesses.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        //==============================================
        public HtlProcess AtProcess(int index)
        {
            // Same result as GetProcess(int) for every index.
            int intCount = this.m_arrPtrProcesses.Count;
            if (intCount <= 0)
                return null;

            try
            {

                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrProcesses.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //===========================================================
        public HtlElement AddSubElement()
        {
            // The child is constructed with this element as its parent, so among the add methods
            // here it is the only path that links a child back to this element. Its level and row
            // are assigned later by UpdateIndexes.
            HtlElement ele = new HtlElement(this);
            m_arrPtrSubElements.Add(ele);
            return ele;
        }

        /// <summary>
        /// Adds an existing element as a child without setting its parent. The same element can end
        /// up in several parents' lists, and UpdateIndexes then overwrites its level and row each
        /// time one of those parents is updated.
        /// </summary>
        public int AddSubElement(HtlElement ptrAttrib)
        {
            if (ptrAttrib == null)
                return 0;

            m_arrPtrSubElements.Add(ptrAttrib);

            return 1;
        }

        /// <summary>
        /// Deletes the first child whose name matches. The removed child's own lists are not
        /// modified.
        /// </summary>
        public int DeleteSubElement(string strName)
        {
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrSubElements.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        this.m_arrPtrSubElements.RemoveAt(i);
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// An index outside the list returns 0. Removing a child shifts later children down, so
        /// their rows need UpdateIndexes again.
        /// </summary>
        public int DeleteSubElement(int index)
        {
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    this.m_arrPtrSubElements.RemoveAt(index);
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns 0 if there were no children and 1 after emptying the list.
        /// </summary>
        public int DeleteAllSubElements()
        {
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return 0;

            try
            {
                this.m_arrPtrSubElements.Clear();

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reorders children. UpdateIndexes uses list position as the row, so call it after sorting
        /// to make each child's row match its new place.
        /// </summary>
        public int SortSubElements()
        {
            try
            {
                HtlNodeComparer comparer = new HtlNodeComparer();
                m_arrPtrSubElements.Sort(comparer);

                return 1;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        public int CountSubElements()
        {
            return m_arrPtrSubElements.Count;
        }

        public bool HasSubElements()
        {
            return m_arrPtrSubElements.Count > 0;
        }

        /// <summary>
        /// Returns false for an empty list, no match or a caught exception.
        /// </summary>
        public bool DoesSubElementExist(string strName)
        {
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return false;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrSubElements.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return true;
                    }
                }
                return false; ;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first child whose name equals strName, compared case-sensitively, or null.
        /// </summary>
        public HtlElement GetSubElement(string strName)
        {
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return null;

            try
            {
                for (int i = 0; i < intCount; i++)
                {
                    string strCheck = this.m_arrPtrSubElements.ElementAt(i).m_strName;
                    if (string.Equals(strCheck, strName))
                    {
                        return this.m_arrPtrSubElements.ElementAt(i);
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //=============================================
        public HtlElement GetSubElement(int index)
        {
            // Returns null for an empty list or an out-of-range index.
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return null;

            try
            {
                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrSubElements.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //==============================================
        public HtlElement AtSubElement(int index)
        {
            // Same result as GetSubElement(int) for every index.
            int intCount = this.m_arrPtrSubElements.Count;
            if (intCount <= 0)
                return null;

            try
            {

                if (index >= 0 && index < intCount)
                {
                    return this.m_arrPtrSubElements.ElementAt(index);
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //================================================================
        public void Set_blnRootNode(bool blnIsRootNode)
        {
            // Only UpdateIndexes reads this flag. When it is true, the element's level is reset to
            // 0 before its attributes and children are numbered.
            this.m_blnRootNode = blnIsRootNode;
        }

        /// <summary>
        /// Returns the same value as IsRootNode().
        /// </summary>
        public bool Get_blnRootNode()
        {
            return this.m_blnRootNode;
        }

        public bool IsRootNode()
        {
            return this.m_blnRootNode;
        }
        //==========================================
        public void Set_blnNullNode(bool blnIsNullNode)
        {
            // This flag is only stored here and read back by the accessors below; no other method
            // of this class changes its behaviour based on it.
            this.m_blnNullNode = blnIsNullNode;
        }

        public bool Get_blnNullNode()
        {
            return this.m_blnNullNode;
        }

        public bool IsNullNode()
        {
            return this.m_blnNullNode;
        }
        //================================================
        public int UpdateIndexes()
        {
            // The attribute count is read once. The loop only writes fields, so the list does not
            // change size while it runs.
            int intAttrCount = this.m_arrPtrAttributes.Count;

            //===========================================
            //1. 更新根节点的层次
            if (m_blnRootNode)
            {
                // A root element always starts at level 0. A non-root element keeps the level its
                // parent last gave it, so calling this on a subtree numbers it relative to that
                // stored level.
                m_intLevel = 0;
            }

            //2. 更新所有属性的层次和索引
            for (int i = 0; i < intAttrCount; i++)
            {
                // Attributes share their owner's level, not one level deeper, and take their list
                // position as row. For example, attributes [id, type] on a level-2 element become
                // level 2, rows 0 and 1.
                this.m_arrPtrAttributes.ElementAt(i).m_intLevel = this.m_intLevel;
                this.m_arrPtrAttributes.ElementAt(i).m_intRow = i;
            }

            //3. 更新所有子元素的层次和索引
            int intEleCount = this.m_arrPtrSubElements.Count;

            // Each child gets its level and row before its own call runs, so the recursion starts
            // from the value just written. Example: a root with children A and B gives A level 1
            // row 0 and B level 1 row 1, and A's children then get level 2.
            for (int i = 0; i < intEleCount; i++)
            {
                this.m_arrPtrSubElements.ElementAt(i).m_intLevel = this.m_intLevel + 1;
                this.m_arrPtrSubElements.ElementAt(i).m_intRow = i;

                // Recursion goes as deep as the tree. If a child also has its root flag set, its
                // own call resets its level to 0, overriding the value just written. Comments and
                // processes are not renumbered anywhere in this walk.
                this.m_arrPtrSubElements.ElementAt(i).UpdateIndexes();
            }

            // Always returns 1; no failure code is produced.
            return 1;
        }
    }
}
