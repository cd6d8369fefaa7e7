using System.Collections.Generic;
using UnityEngine;

namespace TCar {
  /// <summary>
  /// A pool of items, each either free or used; node is the round-robin cursor over the used ones.
  /// </summary>
  public class Bons<T> where T : class {
    public T[] items;
    public LinkedList<T> free = new LinkedList<T>();
    public LinkedList<T> used = new LinkedList<T>();
    public LinkedListNode<T> node;
    public Transform transform;

    public void init(Transform parent, int size) {
      transform = parent;
      items = new T[size];
      free.Clear();
      used.Clear();
      node = null;
    }
    public void fill(int i, T item) {
      items[i] = item;
      free.AddLast(item);
    }
    /// <summary>
    /// Moves a used item to the free list; the cursor steps past it.
    /// </summary>
    public void freeOne(T item) {
      LinkedListNode<T> n = used.Find(item);
      if (node == n) {
        node = n.Next;
      }
      used.Remove(n);
      free.AddLast(item);
    }
    /// <summary>
    /// Takes the first free item into use; null when none is free.
    /// </summary>
    public T useOne() {
      if (free.First == null) {
        return null;
      }
      T item = free.First.Value;
      free.RemoveFirst();
      used.AddLast(item);
      return item;
    }
  } // end class Bons
} // end namespace TCar
