using System.Collections.Generic;
using System.Linq;

// Namespaces

namespace MAT
{
    public class ServerTree
    {

        //#################################################################################################################
        // Member variable declaration
        //#################################################################################################################

        private DialogOptions m_FirstNode;
        private DialogOptions m_LastNode;
        private LinkedList<DialogOptions> m_List = new LinkedList<DialogOptions>();
        /// <summary>
        /// This is the maximum number of entries kept. Inserts trim the tail until the count is no
        /// larger than this.
        /// </summary>
        private int m_Size = OutlineSettings.SelectWindow(110665);

        //#################################################################################################################
        // Constructor
        //#################################################################################################################

        public ServerTree()
        {
        }

        //#################################################################################################################
        /// <summary>
        /// This method gets and sets the size of the list
        /// </summary>
        //#################################################################################################################
        public int MaxSize
        {
            get { return this.m_Size; }
            set { this.m_Size = value; }    
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the first item in the list
        /// </summary>
        //#################################################################################################################
        public DialogOptions FirstNode
        {
            get 
            {
                // The m_List null checks can never fire, because the field is initialised and
                // never reassigned.
                if (m_List != null && m_List.Count > 0)
                {
                    // The first entry always has the smallest Penalty, because inserts keep
                    // the list in ascending order.
                    m_FirstNode = m_List.First();
                }
                else
                {
                    m_FirstNode = null;
                }
                return m_FirstNode;
            }
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the last item in the list
        /// </summary>
        //#################################################################################################################
        public DialogOptions LastNode
        {
            get 
            {
                if (m_List != null && m_List.Count > 0)
                {
                    m_LastNode = m_List.Last();
                }
                else
                {
                    m_LastNode = null;
                }

                return m_LastNode;
            }
        }

        //#################################################################################################################
        /// <summary>
        /// This method adds any new records to the list 
        /// </summary>
        //#################################################################################################################

        public bool Insert(DialogOptions newNode)
        {
            if (newNode == null || m_List == null)
            {
                return false;
            }

            // Get any previous node if any....
            int nodeCount = this.m_List.Count;
            // On an empty list the node is added without the size check, so one entry remains even
            // when m_Size is 0 or less.
            if (nodeCount == 0)
            {
                // Just add this item.......
                this.m_List.AddFirst(newNode);
                return true;
            }

            double newValue = newNode.Penalty;

            // Walks forward to the first node whose value is at least the new one, so equal values
            // go before existing ones. A null value also stops the walk, and the new node goes in
            // front of it.
            LinkedListNode<DialogOptions> lln = m_List.First;
            
            while (lln != null)
            {
                if (lln.Value == null || lln.Value.Penalty >= newValue)
                {
                    break;
                }
                lln = lln.Next;
            }

            if (lln == null)
            {
                m_List.AddLast(newNode);
            }
            else
            {
                m_List.AddBefore(lln, newNode);
            }

            // Remove any nodes over the boundary of the set limit..

            nodeCount = this.m_List.Count;
            // Trimming from the tail drops the largest values. If m_Size is 0 or negative, the
            // list is emptied, yet the method still returns true.
            while (nodeCount > this.m_Size)
            {
                // Remove the last node from the list
                m_List.RemoveLast();
                nodeCount = m_List.Count;
            }

            return true;
        }

        //#################################################################################################################
        /// <summary>
        /// This method adds any new records to the list 
        /// </summary>
        //#################################################################################################################

        public bool InsertDistinct(DialogOptions newNode)
        {
            if (newNode == null || m_List == null)
            {
                return false;
            }

            // Get any previous node if any....
            int nodeCount = this.m_List.Count;
            if (nodeCount == 0)
            {
                // Just add this item.......
                this.m_List.AddFirst(newNode);
                return true;
            }

            double newValue = newNode.Penalty;

            // Check if this value is greater than the last element in the list....
            if (nodeCount >= this.m_Size && newValue > m_List.Last.Value.Penalty)
            {
                // Nothing to do....
                return false;
            }

            LinkedListNode<DialogOptions> lln = m_List.First;

            while (lln != null)
            {
                if (lln.Value == null || lln.Value.Penalty >= newValue)
                {
                    break;
                }
                lln = lln.Next;
            }

            if (lln == null)
            {
                m_List.AddLast(newNode);
            }
            else
            {
                // Check if this node is equal to the previous node...
                if (lln.Value.HasSameEinheiten(newNode))
                {
                    return true;
                }
                m_List.AddBefore(lln, newNode);
            }

            // Remove any nodes over the boundary of the set limit..

            nodeCount = this.m_List.Count;
            while (nodeCount > this.m_Size)
            {
                // Remove the last node from the list
                m_List.RemoveLast();
                nodeCount = m_List.Count;
            }

            return true;
        }

        //#################################################################################################################
        /// <summary>
        /// This method adds a set of nodes to the list
        /// </summary>
        //#################################################################################################################

        public bool InsertRange(IEnumerable<DialogOptions> theNodes)
        {
            // Add the nodes to the list........

            bool NewAdded = false;

            if (theNodes != null)
            {
                foreach (DialogOptions node in theNodes)
                {
                    // Uses the plain sorted insert without merging, so duplicates stay until
                    // RemoveDuplicates runs.
                    NewAdded |= Insert(node);
                }
            }

            return NewAdded;
        }


        //#################################################################################################################
        /// <summary>
        /// This method returns a node find into the tree
        /// </summary>
        //#################################################################################################################
        public LinkedListNode<DialogOptions> Find(DialogOptions theNode)
        {
            if (theNode == null || m_List == null)
            {
                return null;
            }

            // LinkedList.Find uses the default equality comparer, so the result depends on how
            // DialogOptions defines equality. It returns the first match or null.
            return m_List.Find(theNode);
        }

        //#################################################################################################################
        /// <summary>
        /// This method removes any duplicates, and returns the number of removed nodes
        /// </summary>
        //#################################################################################################################
        public int RemoveDuplicates()
        {
            if (m_List == null)
            {
                return 0;
            }

            int reductionNumber = 0;
            LinkedListNode<DialogOptions> first = this.m_List.First;
            
            while ( first != null)
            {
                if (first.Next != null && first.Value != null && first.Next.Value != null)
                {
                    // After removing a neighbour, the same node is compared again with its new
                    // Next, so a run of mergeable entries collapses into its first entry. Only
                    // adjacent pairs are compared, so equal entries separated by a non-matching
                    // one both remain.
                    if (first.Value.HasSameEinheiten(first.Next.Value))
                    {
                        m_List.Remove(first.Next);
                        reductionNumber += 1;
                        continue;
                    }
                    else
                    {
                        first = first.Next;
                        continue;
                    }
                }
                first = first.Next;
            }

            return reductionNumber;
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the nodes in the list in order of values
        /// </summary>
        //#################################################################################################################

        public List<DialogOptions> GetNodes()
        {
            if (m_List == null)
            {
                return new List<DialogOptions>();
            }

            else return m_List.ToList();
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the first length TheNodes
        /// </summary>
        //#################################################################################################################

        public List<DialogOptions> GetFirstNodes(int Length)
        {
            List<DialogOptions> returnList = new List<DialogOptions>();

            if (this.m_List == null || Length <= 0)
            {
                return returnList;
            }

            int lengthRequired = m_List.Count;
            // Clamps the request to the list size; for example, Length 5 on a 3-entry list returns
            // 3 items in ascending order.
            if (lengthRequired > Length)
            {
                lengthRequired = Length;
            }

            int count = 0;

            for( LinkedListNode<DialogOptions> ll = m_List.First; ll != null && count < lengthRequired; ll = ll.Next, count++)
            {
                returnList.Add(ll.Value);
            }

            return returnList;
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the smallest/ first value in the tree
        /// </summary>
        //#################################################################################################################

        public double MinPenalty()
        {
            if (this.m_List != null)
            {
                if (m_List.First != null)
                {
                    if (m_List.First.Value != null)
                    {
                        return m_List.First.Value.Penalty;
                    }
                }
            }
            // A configured fallback is returned when the list is empty or its first value is null.
            // Callers cannot tell this apart from a real value.
            return OutlineSettings.UncheckContext(110645);
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the biggest/ last value in the tree
        /// </summary>
        //#################################################################################################################

        public double MaxPenalty()
        {
            if (this.m_List != null)
            {
                if (m_List.Last != null)
                {
                    if (m_List.Last.Value != null)
                    {
                        return m_List.Last.Value.Penalty;
                    }
                }
            }
            // Same pattern as MinPenalty, but it reads the last, largest entry with its own
            // fallback setting.
            return OutlineSettings.UncheckContext(110653);
        }

        //#################################################################################################################
        /// <summary>
        /// This method returns the number of nodes that have been inserted into the tree
        /// </summary>
        //#################################################################################################################
        public int NodeCount()
        {
            if (m_List == null)
            {
                return 0;
            }
            return m_List.Count;
        }
    }
}
