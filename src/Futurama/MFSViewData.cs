/*
 * Holds one friend row's display and selection data.
 */
using UnityEngine;

namespace Alsanor.Futurama {
    public class MFSViewData {
        public int index;
        public string fbID;
        public string name;
        public Sprite portrait;
        public bool selected;
    }
}
