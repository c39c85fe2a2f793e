/*
 * Reads one offer from JSON: an id, an active flag, a UTC start and end, a purchase limit and a
 * list of groups, each tying a minimum total spent and a minimum world/level to a package id.
 * GetPackageId scans the groups in list order and returns the package of the first one the player
 * meets on both counts, or null if none fits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class OfferData : IUpdateable
    {
        public const string KEY_ID = "id";
        public const string KEY_ACTIVE = "active";
        public const string KEY_START = "start";
        public const string KEY_END = "end";
        public const string KEY_LIMIT = "limit";
        public const string KEY_GROUPS = "groups";

        /// <summary>
        /// ParseDateTime appends "Z" so that the K specifier reads the time as UTC; the single M, d
        /// and H accept values with or without a leading zero.
        /// </summary>
        public const string DATE_TIME_FORMAT_STRING = "yyyy/M/d H:mK";

        public class GroupData
        {
            public const string KEY_MIN_TOTAL_SPENT = "minTotalSpent";
            public const string KEY_PACKAGE_ID = "packageId";
            public const string KEY_MIN_WORLD_LEVEL = "minWorldLevel";

            public GroupData()
            {
                minWorldLevel = new WorldLevelPair();
            }

            /// <summary>
            /// minTotalSpent defaults to 0, so a group without it matches any spending.
            /// </summary>
            public GroupData(JSONNode data)
            {
                minTotalSpent = data.GetFloat(KEY_MIN_TOTAL_SPENT, 0f);
                packageId = data.GetString(KEY_PACKAGE_ID, null);
                minWorldLevel = new WorldLevelPair();
                minWorldLevel.Update(data.GetNode(KEY_MIN_WORLD_LEVEL, null));
                Log.DebugFormat("OfferData::GroupData {0} {1} {2}", packageId, minTotalSpent, minWorldLevel);
            }

            public float minTotalSpent { get; set; }
            public string packageId { get; set; }
            public WorldLevelPair minWorldLevel { get; set; }
        }

        public OfferData()
        {
            groups = new List<GroupData>();
        }

        public OfferData(JSONNode data)
        {
            Update(data);
        }

        public string id { get; set; }
        public bool active { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }
        public int limit { get; set; }

        public List<GroupData> groups { get; set; }

        public string GetPackageId(float totalSpent, WorldLevelPair highestWorldLevel)
        {
            string packageId = null;

            foreach (var group in groups)
            {
                //first fits first value (some intransperency here with the config)
                if (totalSpent >= group.minTotalSpent)
                {
                    // Together the two tests mean at or above the group's minimum; being equal to
                    // it counts as meeting it.
                    if ((highestWorldLevel > group.minWorldLevel) || highestWorldLevel == group.minWorldLevel)
                    {
                        packageId = group.packageId;
                        break;
                    }
                }
            }

            return packageId;
        }

        /// <summary>
        /// Compares with ==, so a null argument matches any group read without a package id.
        /// </summary>
        public bool ContainsPackageId(string packageId)
        {
            return groups.Find(item => item.packageId == packageId) != null;
        }

        public void Update(JSONNode data)
        {
            this.id = data.GetString(KEY_ID, null);
            this.start = ParseDateTime(data.GetString(KEY_START, null));
            this.end = ParseDateTime(data.GetString(KEY_END, null));
            this.active = data.GetBoolean(KEY_ACTIVE, false);
            this.limit = data.GetInt(KEY_LIMIT, 0);
            this.groups = data.GetNode(KEY_GROUPS, null).ToList<GroupData>(node => new GroupData(node), "{0}");
        }


        /// <summary>
        /// ParseExact throws FormatException when the string does not fit the format. A missing key
        /// leaves just "Z", which fails the same way.
        /// </summary>
        private DateTime ParseDateTime(string dateTimeString)
        {
            return DateTime.ParseExact(dateTimeString + "Z", DATE_TIME_FORMAT_STRING, CultureInfo.InvariantCulture).ToUniversalTime();
        }
    }
}
