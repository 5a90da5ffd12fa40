/*
 * Event data that pairs an integer position with a generic item.
 */
using System;

namespace BrivaVik {
  public class ItemEventArgs<T> : EventArgs
  {
    public int Index;
    public T Item;

    public ItemEventArgs(int index, T item) {
      Index = index;
      Item = item;
    }
  }
}
