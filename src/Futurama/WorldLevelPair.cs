/*
 * A position made of a world index and a level index within that world, ordered by world first and
 * level second. It reads and writes data under the keys "w" and "l". It steps forward or back
 * across world boundaries using LevelDataProvider's per-world level counts. Its comparison
 * operators build on CompareTo and its equality on the hash code.
 */
using System;
using System.Collections.Generic;

using Alsanor.Foundation.Json;

namespace Alsanor.Futurama
{
    using UnityEngine;

    public class WorldLevelPair: IComparable, IUpdateable
    {
        const string WORLD_KEY = "w";
        const string LEVEL_KEY = "l";

        public int world { get; set; }
        public int level { get; set; }

        public WorldLevelPair()
        {
        }

		/// <summary>
		/// Missing keys read as 0.
		/// </summary>
		public void Update(JSONNode data)
		{
            world = data.GetInt(WORLD_KEY, 0);
            level = data.GetInt(LEVEL_KEY, 0);
		}

		/// <summary>
		/// Null data copies the fallback, and missing keys take the fallback's values. A null
		/// fallback throws in either branch.
		/// </summary>
		public void Update(JSONNode data, WorldLevelPair fallback)
        {
            if (data != null)
            {
                world = data.GetInt(WORLD_KEY, fallback.world);
                level = data.GetInt(LEVEL_KEY, fallback.level);
            }
            else
            {
                world = fallback.world;
                level = fallback.level;
            }
        }

        public Dictionary<string, int> Serialize()
        {
            var data = new Dictionary<string, int>();
            data[WORLD_KEY] = world;
            data[LEVEL_KEY] = level;
            return data;
        }

        public WorldLevelPair Next()
        {
            var w = world;
            var l = level + 1;

            // With 15 levels in world 2, (2, 14) gives (3, 0); nothing here caps the world index.
            if (l >= LevelDataProvider.LevelCountForWorld(world))
            {
                l = 0;
                w++;
            }

            return new WorldLevelPair()
            {
                world = w,
                level = l
            };
        }

        public WorldLevelPair Previous()
        {
            var w = world;
            var l = level - 1;
            // (3, 0) moves to the last level of world 2. From (0, 0) the world becomes -1, which
            // the assert logs, yet the pair is still returned.
            if (l < 0)
            {
                w--;
                l = LevelDataProvider.LevelCountForWorld(w) - 1;
            }
           
            Log.Assert(w >= 0 && l >= 0, string.Format("WORLD OR LEVEL INDEX SHOULD NEVER BE NEGATIVE! world: {0} level: {1}", w, l), string.Empty);

            return new WorldLevelPair()
            {
                world = w,
                level = l
            };
        }
        
        public int CompareTo(object obj)
        {
            var result = 0;

            // An argument that is not a WorldLevelPair throws InvalidCastException, while a null
            // argument compares as equal (0).
            var o = (WorldLevelPair) obj;

            if (!object.ReferenceEquals(o, null))
            {
                if (this.world == o.world && this.level == o.level)
                {
                    result = 0;
                }
                else if (this.world < o.world || (this.world == o.world && this.level < o.level))
                {
                    // (1, 5) against (2, 0) gives -1, because world decides first and level only
                    // breaks ties.
                    result = -1;
                }
                else
                {
                    result = 1;
                }
            }

            return result;
        }

        public override string ToString()
        {
            return string.Format("[WorldLevelPair: world={0}, level={1}]", world, level);
        }

        public override int GetHashCode()
        {
            // (3, 7) gives 300007; distinct pairs get distinct codes only while level stays below
            // 100000.
            return world * 100000 + level;
        }

        public override bool Equals(object obj)
        {
            // Equality compares only hash codes, so any object whose GetHashCode matches counts as
            // equal.
            return !object.ReferenceEquals(obj, null) && GetHashCode().Equals(obj.GetHashCode());
        }

        public static bool operator <(WorldLevelPair a, WorldLevelPair b)
        {
            // A null left side gives false. A null right side compares as 0, so for non-null a, a
            // < null and a > null are false while a <= null and a >= null are true.
            return !object.ReferenceEquals(a, null) && a.CompareTo(b) == -1;
        }

        public static bool operator >(WorldLevelPair a, WorldLevelPair b)
        {
            return !object.ReferenceEquals(a, null) && a.CompareTo(b) == 1;
        }

        public static bool operator <=(WorldLevelPair a, WorldLevelPair b)
        {
            return !object.ReferenceEquals(a, null) && a.CompareTo(b) != 1;
        }

        public static bool operator >=(WorldLevelPair a, WorldLevelPair b)
        {
            return !object.ReferenceEquals(a, null) && a.CompareTo(b) != -1;
        }

        public static bool operator ==(WorldLevelPair a, WorldLevelPair b)
        {
            // Two nulls are equal and one null side is unequal; otherwise CompareTo must return 0.
            return (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null)) 
                || (!object.ReferenceEquals(a, null) && !object.ReferenceEquals(b, null) && a.CompareTo(b) == 0);
        }

        public static bool operator !=(WorldLevelPair a, WorldLevelPair b)
        {
            return !(a == b);
        }
    }
}
