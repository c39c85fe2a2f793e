/*
 * Holds a combo as a list of board indices plus a center index that starts at -1. Combos compare
 * by item count, so sorting puts them in order from fewest to most items.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Alsanor.Futurama
{
    public class Combo : IComparable
    {
        #region Properties
        public int center      { get; set; }
        public IList<int> items { get; private set; }
        #endregion

        public Combo(IList<int> list) {
            center = -1;
            // The list is copied, so later changes to the caller's list do not reach the combo.
            items = new List<int>(list);
        }

        public Combo() {
            center = -1;
            items = new List<int>();
        }

        #region IComparable implementation
        public int CompareTo(object obj) {
            Combo other = (Combo) obj;
            return items.Count.CompareTo(other.items.Count);
        }
        #endregion
    }
}
