using System;
using System.Collections;
using System.Collections.Generic;

namespace Velvero
{
    public static class xLinkedList
    {
        /// <summary>
        /// Position of Node counted from First, or -1 when it isn't in the list.
        /// </summary>
        public static int IndexOf<T>(this LinkedList<T> List, LinkedListNode<T> Node)
        {
            int Index = 0;
            for (LinkedListNode<T> Current = List.First; Current != null; Current = Current.Next, ++Index)
            {
                if (Current == Node)
                    return Index;
            }
            return -1;
        }

        /// <summary>
        /// IndexOf as a coroutine that waits a frame before every StepsPerFrame nodes, the first
        /// block too, so Result never runs inside StartCoroutine itself.
        /// </summary>
        public static IEnumerator CoIndexOf<T>(this LinkedList<T> List, LinkedListNode<T> Node, Action<int> Result, int StepsPerFrame)
        {
            int Index = 0;
            yield return null;
            for (LinkedListNode<T> Current = List.First; Current != null; Current = Current.Next, ++Index)
            {
                if (Index > 0 && Index % StepsPerFrame == 0)
                    yield return null;
                if (Current == Node)
                {
                    Result(Index);
                    yield break;
                }
            }
            Result(-1);
        }
    }
}
