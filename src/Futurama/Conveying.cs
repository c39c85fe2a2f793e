using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// A conveyor field: its direction, the belt path it belongs to and its own place on that path.
    /// </summary>
    public class Conveying
    {
        public int direction;
        public Path path = new Path();
        public int index;

        /// <summary>
        /// The cells of one belt in order. On a loop the last cell feeds the first; on an open
        /// path items leave at the last cell and come back in at the first.
        /// </summary>
        public class Path
        {
            public List<int> indices = new List<int>();
            public bool isLoop;

            public int length
            {
                get { return indices.Count; }
            }
        }
    }
}
