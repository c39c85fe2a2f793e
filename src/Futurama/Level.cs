/*
 * Turns a level's JSON node into typed properties and a set of per-layer character matrices, and
 * writes them back in the same shape. The constructor stores the name and calls Update, which
 * reads each setting with a default, turns enum names into enum values through EnumUtils, and
 * builds one LevelMatrix for each pair of layer key and matrix key, first filled by DefaultFill
 * and then overwritten by FillMatrix. GetMatrix, GetFromLayer and SetToLayer read and edit those
 * matrices in place. Serialize mirrors Update key for key, and Clone depends on that mirror: a key
 * added to one side must be added to the other, or clones lose it.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    /// <summary>
    /// One level of a levels_&lt;world&gt; config, read from the node stored under the level's name.
    /// The board is described by the layers "fields", "items", "covers" and "tutorial"; each layer
    /// holds the matrices "types", "hitpoints", "options", "colors" and "connections". A matrix is
    /// a list of row strings, row 0 first, one character per cell (the symbols of ConfigLayerId.cs).
    /// A missing layer, matrix, row or cell keeps the default fill of its matrix (see DefaultFill).
    /// A level without "width" and "height" is 7 by 11, as LevelDefault's matrices.
    /// </summary>
    public class Level : ILevel
    {
        /// <summary>
        /// The boss of a boss battle level; a level without a "bossBattle" node has none.
        /// </summary>
        public class BossBattle
        {
            public CharacterId bossCharacter { get; set; }
        }

        /// <summary>
        /// Keys of the level node. Update reads and Serialize writes under these same constants, so
        /// renaming one changes both what is read and what is written.
        /// </summary>
        private const string WIDTH_KEY = "width";
        private const string HEIGHT_KEY = "height";
        private const string MAX_MOVES_KEY = "maxMoves";
        private const string COMPANION_TYPE_KEY = "companionType";
        private const string COMPANION_REQUIRED_CHARGE_KEY = "companionRequiredCharge";
        private const string SUPER_MERGING_ENABLED_KEY = "superMergingEnabled";
        private const string INGAME_BOOSTS_KEY = "ingameBoosts";
        private const string PREGAME_BOOSTS_KEY = "pregameBoosts";
        private const string PREVENT_ITEMS_KEY = "preventItems";
        private const string STAR_THRESHOLDS_KEY = "starThresholds";
        private const string TYPE_WINNING_CONDITIONS_KEY = "typeWinningConditions";
        private const string COLOR_WINNING_CONDITIONS_KEY = "colorWinningConditions";
        private const string COLORS_KEY = "colors";
        private const string AMOUNT_KEY = "amount";
        private const string ITEM_SPAWN_PERCENTAGES_KEY = "itemSpawnPercentages";
        private const string ITEM_MIN_SPAWN_AMOUNT_KEY = "itemMinSpawnAmount";
        private const string ITEM_MAX_SPAWN_AMOUNT_KEY = "itemMaxSpawnAmount";
        private const string SPAWNING_SET_KEY = "spawningSet";
        private const string COLOR_SPAWNING_ORDER_KEY = "colorSpawningOrder";
        private const string CHARACTER_ID_KEY = "characterId";
        private const string CHARACTER_SKIN_KEY = "characterSkin";
        private const string ACS_MIN_KEY = "acsMin";
        private const string ACS_MAX_KEY = "acsMax";
        private const string MAX_CASCADES_KEY = "maxCascades";
        private const string BOSS_BATTLE_KEY = "bossBattle";
        private const string BOSS_CHARACTER_KEY = "bossCharacter";
        /// <summary>
        /// The one matrix name not taken from ConfigLayerId; it sits in MATRIX_KEYS beside the
        /// other four, so every layer gets a connections matrix too.
        /// </summary>
        private const string CONNECTIONS_KEY = "connections";

        /// <summary>
        /// Used only when the node has no width or height; the size chosen then applies to every
        /// matrix the level builds.
        /// </summary>
        private const int DEFAULT_WIDTH = 7;
        private const int DEFAULT_HEIGHT = 11;

        /// <summary>
        /// Update builds a layer for every key here whether or not the file has it, so these four
        /// names always have matrices.
        /// </summary>
        private static readonly string[] LAYER_KEYS =
        {
            ConfigLayerId.FIELDS, ConfigLayerId.ITEMS, ConfigLayerId.COVERS, ConfigLayerId.TUTORIAL
        };

        /// <summary>
        /// Every layer gets one matrix per key here, so GetMatrix returns null only for a layer or
        /// matrix name outside these two arrays.
        /// </summary>
        private static readonly string[] MATRIX_KEYS =
        {
            ConfigLayerId.TYPES, ConfigLayerId.HITPOINTS, ConfigLayerId.OPTIONS, ConfigLayerId.COLORS, CONNECTIONS_KEY
        };

        /// <summary>
        /// Layer key to matrix key to matrix. Update builds it and Serialize writes it out layer by
        /// layer; GetMatrix is the only lookup.
        /// </summary>
        private Dictionary<string, Dictionary<string, LevelMatrix>> _layers;

        /// <summary>
        /// The name is not read from data, and Serialize does not write it either, which is why
        /// Clone passes it along separately.
        /// </summary>
        public Level(string name, JSONNode data)
        {
            this.name = name;
            Update(data);
        }

        public string name { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int maxMoves { get; set; }
        public CompanionTypeId companionType { get; set; }
        public int companionRequiredCharge { get; set; }

        /// <summary>
        /// True whenever ParseBossBattle found a bossBattle node at all; what that node holds does
        /// not matter.
        /// </summary>
        public bool hasBoss
        {
            get { return bossBattle != null; }
        }

        public bool superMergingEnabled { get; set; }
        public List<BoostType> ingameBoosts { get; set; }
        public List<BoostType> pregameBoosts { get; set; }
        public IList<ItemTypeId> preventItems { get; set; }
        public IList<int> starThresholds { get; set; }
        public IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
        public IList<ColorWinningCondition> colorWinningConditions { get; set; }
        public IDictionary<string, int> itemSpawnPercentages { get; set; }
        public IDictionary<string, int> itemMinSpawnAmount { get; set; }
        public IDictionary<string, int> itemMaxSpawnAmount { get; set; }
        public List<SpawningItem> spawningSet { get; set; }
        public List<ColorId> colorSpawningOrder { get; set; }
        public CharacterId characterId { get; set; }
        public string characterSkin { get; set; }
        public int acsMin { get; set; }
        public int acsMax { get; set; }
        public int maxCascades { get; set; }
        public BossBattle bossBattle { get; set; }

        /// <summary>
        /// The fill of a matrix that the level file leaves out: normal fields, normal items of a
        /// random colour, no covers, no tutorial marks, one hitpoint, no options and no connections.
        /// </summary>
        private static char DefaultFill(string layerId, string typeId)
        {
            // Only the types matrix depends on the layer: fields and items get their NORMAL
            // symbol, and every other layer, covers and tutorial alike, gets
            // ConfigCoverType.EMPTY.
            switch (typeId)
            {
            case ConfigLayerId.TYPES:
                if (layerId == ConfigLayerId.FIELDS)
                {
                    return ConfigFieldType.NORMAL[0];
                }
                if (layerId == ConfigLayerId.ITEMS)
                {
                    return ConfigItemType.NORMAL[0];
                }
                return ConfigCoverType.EMPTY[0];
            // Colors default to RANDOM_COLOR in every layer, not only in items.
            case ConfigLayerId.COLORS:
                return ConfigItemType.RANDOM_COLOR[0];
            case ConfigLayerId.HITPOINTS:
                return '1';
            // Options, connections and any other matrix name fill with '-'.
            default:
                return '-';
            }
        }

        private void Update(JSONNode data)
        {
            // Width and height have to be read before the layers, because every LevelMatrix below
            // is sized from them and FillMatrix clips the file's rows to that size.
            width = data.GetInt(WIDTH_KEY, DEFAULT_WIDTH);
            height = data.GetInt(HEIGHT_KEY, DEFAULT_HEIGHT);
            // Numbers missing from the node default to 0, while superMergingEnabled below defaults
            // to true.
            maxMoves = data.GetInt(MAX_MOVES_KEY, 0);
            companionType = ParseEnum(data.GetString(COMPANION_TYPE_KEY), CompanionTypeId.None);
            companionRequiredCharge = data.GetInt(COMPANION_REQUIRED_CHARGE_KEY, 0);
            superMergingEnabled = data.GetBoolean(SUPER_MERGING_ENABLED_KEY, true);
            // A missing list node gives an empty list, not null, so Serialize can call ConvertAll
            // and iterate without checks.
            ingameBoosts = ParseEnumList<BoostType>(data.GetNode(INGAME_BOOSTS_KEY));
            pregameBoosts = ParseEnumList<BoostType>(data.GetNode(PREGAME_BOOSTS_KEY));
            preventItems = ParseEnumList<ItemTypeId>(data.GetNode(PREVENT_ITEMS_KEY));
            starThresholds = ParseIntList(data.GetNode(STAR_THRESHOLDS_KEY));
            typeWinningConditions = ParseTypeWinningConditions(data.GetDictionary(TYPE_WINNING_CONDITIONS_KEY));
            colorWinningConditions = ParseColorWinningConditions(data.GetNode(COLOR_WINNING_CONDITIONS_KEY));
            itemSpawnPercentages = ParseIntDictionary(data.GetDictionary(ITEM_SPAWN_PERCENTAGES_KEY));
            itemMinSpawnAmount = ParseIntDictionary(data.GetDictionary(ITEM_MIN_SPAWN_AMOUNT_KEY));
            itemMaxSpawnAmount = ParseIntDictionary(data.GetDictionary(ITEM_MAX_SPAWN_AMOUNT_KEY));
            spawningSet = ParseSpawningSet(data.GetNode(SPAWNING_SET_KEY));
            colorSpawningOrder = ParseEnumList<ColorId>(data.GetNode(COLOR_SPAWNING_ORDER_KEY));
            characterId = ParseEnum(data.GetString(CHARACTER_ID_KEY), CharacterId.Default);
            characterSkin = data.GetString(CHARACTER_SKIN_KEY, string.Empty);
            acsMin = data.GetInt(ACS_MIN_KEY, 0);
            acsMax = data.GetInt(ACS_MAX_KEY, 0);
            maxCascades = data.GetInt(MAX_CASCADES_KEY, 0);
            // bossBattle is the one property that stays null when its node is missing.
            bossBattle = ParseBossBattle(data.GetNode(BOSS_BATTLE_KEY));

            _layers = new Dictionary<string, Dictionary<string, LevelMatrix>>();
            foreach (var layerId in LAYER_KEYS)
            {
                var layerNode = data.GetNode(layerId);
                var matrices = new Dictionary<string, LevelMatrix>();
                foreach (var typeId in MATRIX_KEYS)
                {
                    // Each matrix is made at full size with its default fill before the file is
                    // read, so any cell the file leaves out keeps DefaultFill; for example, a
                    // fields layer that gives only types still has every hitpoint '1' and every
                    // option '-'.
                    var matrix = new LevelMatrix(width, height, DefaultFill(layerId, typeId));
                    if (layerNode != null)
                    {
                        FillMatrix(matrix, layerNode.GetNode(typeId));
                    }
                    matrices[typeId] = matrix;
                }
                _layers[layerId] = matrices;
            }
        }

        public string GetFromLayer(string layerId, string typeId, int x, int y)
        {
            // Returns a one-character string. An unknown layer or matrix name makes GetMatrix
            // return null, so this call throws NullReferenceException, and a cell outside the
            // matrix throws from the array.
            return GetMatrix(layerId, typeId).Get(x, y).ToString();
        }

        /// <summary>
        /// Only the first character of value is stored.
        /// </summary>
        public void SetToLayer(string layerId, string typeId, int x, int y, string value)
        {
            // A null value throws NullReferenceException and an empty one
            // IndexOutOfRangeException, since value[0] is read unchecked.
            GetMatrix(layerId, typeId).Set(x, y, value[0]);
        }

        public bool IsObjectiveType(ItemTypeId typeId)
        {
            // True for any type listed in typeWinningConditions, even one whose amount is 0.
            return typeWinningConditions.ContainsKey(typeId);
        }

        /// <summary>
        /// Null for a layer or matrix name a level does not have.
        /// </summary>
        public LevelMatrix GetMatrix(string layerId, string typeId)
        {
            Dictionary<string, LevelMatrix> matrices;
            LevelMatrix matrix;
            // Both lookups use TryGetValue, so an unknown name never throws here; it only returns
            // null.
            if (_layers.TryGetValue(layerId, out matrices) && matrices.TryGetValue(typeId, out matrix))
            {
                return matrix;
            }
            return null;
        }

        /// <summary>
        /// A deep copy, made by reading back what Serialize writes.
        /// </summary>
        public ILevel Clone()
        {
            // The round trip goes through JSON text, so the clone shares no list, dictionary or
            // matrix with this level; SetToLayer on the clone leaves this level's cells as they
            // were.
            return new Level(name, JSON.Deserialize(JSON.Serialize(Serialize())));
        }

        /// <summary>
        /// Writes the level in the form the constructor reads, enums by name and matrices as row
        /// strings.
        /// </summary>
        public IDictionary<string, object> Serialize()
        {
            var data = new Dictionary<string, object>();
            data.Add(WIDTH_KEY, width);
            data.Add(HEIGHT_KEY, height);
            data.Add(MAX_MOVES_KEY, maxMoves);
            // Enums are written with ToString, the name form that ParseEnum and EnumUtils read
            // back.
            data.Add(COMPANION_TYPE_KEY, companionType.ToString());
            data.Add(COMPANION_REQUIRED_CHARGE_KEY, companionRequiredCharge);
            data.Add(SUPER_MERGING_ENABLED_KEY, superMergingEnabled);
            data.Add(INGAME_BOOSTS_KEY, ingameBoosts.ConvertAll(boost => boost.ToString()));
            data.Add(PREGAME_BOOSTS_KEY, pregameBoosts.ConvertAll(boost => boost.ToString()));
            data.Add(PREVENT_ITEMS_KEY, ToStrings(preventItems));
            // New lists and dictionaries are written, so changing the returned data does not
            // change this level.
            data.Add(STAR_THRESHOLDS_KEY, new List<int>(starThresholds));

            var typeConditions = new Dictionary<string, object>();
            foreach (var pair in typeWinningConditions)
            {
                // ToString gives the ItemTypeId name that ParseTypeWinningConditions parses back
                // as the key.
                typeConditions.Add(pair.Key.ToString(), pair.Value);
            }
            data.Add(TYPE_WINNING_CONDITIONS_KEY, typeConditions);

            var colorConditions = new List<object>();
            foreach (var condition in colorWinningConditions)
            {
                var conditionData = new Dictionary<string, object>();
                conditionData.Add(COLORS_KEY, ToStrings(condition.colors));
                conditionData.Add(AMOUNT_KEY, condition.amount);
                colorConditions.Add(conditionData);
            }
            data.Add(COLOR_WINNING_CONDITIONS_KEY, colorConditions);

            data.Add(ITEM_SPAWN_PERCENTAGES_KEY, new Dictionary<string, int>(itemSpawnPercentages));
            data.Add(ITEM_MIN_SPAWN_AMOUNT_KEY, new Dictionary<string, int>(itemMinSpawnAmount));
            data.Add(ITEM_MAX_SPAWN_AMOUNT_KEY, new Dictionary<string, int>(itemMaxSpawnAmount));
            data.Add(SPAWNING_SET_KEY, spawningSet.ConvertAll(item => item.Serialize()));
            data.Add(COLOR_SPAWNING_ORDER_KEY, colorSpawningOrder.ConvertAll(color => color.ToString()));
            data.Add(CHARACTER_ID_KEY, characterId.ToString());
            data.Add(CHARACTER_SKIN_KEY, characterSkin);
            data.Add(ACS_MIN_KEY, acsMin);
            data.Add(ACS_MAX_KEY, acsMax);
            data.Add(MAX_CASCADES_KEY, maxCascades);
            // Written only when set: reading treats any bossBattle node as a boss, so writing an
            // empty one would give a clone a boss that this level does not have.
            if (bossBattle != null)
            {
                var bossData = new Dictionary<string, object>();
                bossData.Add(BOSS_CHARACTER_KEY, bossBattle.bossCharacter.ToString());
                data.Add(BOSS_BATTLE_KEY, bossData);
            }

            // Layers go under their own keys at the top level, next to the settings, which is
            // where Update looks them up with GetNode.
            foreach (var layer in _layers)
            {
                var layerData = new Dictionary<string, object>();
                foreach (var matrix in layer.Value)
                {
                    layerData.Add(matrix.Key, ToRows(matrix.Value));
                }
                data.Add(layer.Key, layerData);
            }

            return data;
        }

        /// <summary>
        /// The number of star thresholds the score reaches, so 0 to the number of thresholds.
        /// </summary>
        public int GetStarsForScore(int score)
        {
            // Each threshold is checked on its own, so they need not be sorted. With thresholds
            // 1000, 2500 and 4000, a score of 2500 gives 2 stars, since an exact hit counts.
            int stars = 0;
            foreach (var threshold in starThresholds)
            {
                if (score >= threshold)
                {
                    stars++;
                }
            }
            return stars;
        }

        /// <summary>
        /// Row y of the node sets the cells of row y; a shorter row or list leaves the rest as
        /// they are, and characters beyond the width are ignored.
        /// </summary>
        private static void FillMatrix(LevelMatrix matrix, JSONNode rowsNode)
        {
            // A layer without this matrix keeps the matrix's default fill.
            if (rowsNode == null)
            {
                return;
            }
            var rows = rowsNode.ToList(node => node.AsString());
            for (int y = 0; y < rows.Count && y < matrix.height; y++)
            {
                // A null row counts as empty and changes no cells.
                var row = rows[y] ?? string.Empty;
                // With width 7, the row "abcdefghi" sets x 0 to 6 to 'a' to 'g', and 'h' and 'i'
                // are dropped.
                for (int x = 0; x < row.Length && x < matrix.width; x++)
                {
                    matrix.Set(x, y, row[x]);
                }
            }
        }

        /// <summary>
        /// Writes exactly height rows of width characters each, default cells included, so
        /// FillMatrix sets every cell when the level is read back.
        /// </summary>
        private static List<string> ToRows(LevelMatrix matrix)
        {
            var rows = new List<string>();
            for (int y = 0; y < matrix.height; y++)
            {
                var row = new char[matrix.width];
                for (int x = 0; x < matrix.width; x++)
                {
                    row[x] = matrix.Get(x, y);
                }
                rows.Add(new string(row));
            }
            return rows;
        }

        private static List<string> ToStrings<T>(IEnumerable<T> values)
        {
            var strings = new List<string>();
            foreach (var value in values)
            {
                strings.Add(value.ToString());
            }
            return strings;
        }

        private static T ParseEnum<T>(string value, T defaultValue)
        {
            // Only null and empty strings are handled here; any other name is left entirely to
            // EnumUtils.ParseEnum.
            return string.IsNullOrEmpty(value) ? defaultValue : EnumUtils.ParseEnum<T>(value);
        }

        private static List<T> ParseEnumList<T>(JSONNode node)
        {
            if (node == null)
            {
                return new List<T>();
            }
            // Every entry is parsed as an enum name, and unlike ParseEnum there is no default for
            // a single entry.
            return node.ToList(item => EnumUtils.ParseEnum<T>(item.AsString()));
        }

        private static List<int> ParseIntList(JSONNode node)
        {
            if (node == null)
            {
                return new List<int>();
            }
            return node.ToList(item => item.AsInt());
        }

        /// <summary>
        /// Keys stay plain strings and are not checked against any enum; a missing object gives an
        /// empty dictionary.
        /// </summary>
        private static Dictionary<string, int> ParseIntDictionary(JSONObject node)
        {
            var result = new Dictionary<string, int>();
            if (node != null)
            {
                foreach (var pair in node)
                {
                    result[pair.Key] = pair.Value.AsInt();
                }
            }
            return result;
        }

        /// <summary>
        /// An object of ItemTypeId names to the amount to collect, e.g. {"Blocking": 5}.
        /// </summary>
        private static Dictionary<ItemTypeId, int> ParseTypeWinningConditions(JSONObject node)
        {
            var result = new Dictionary<ItemTypeId, int>();
            if (node != null)
            {
                foreach (var pair in node)
                {
                    result[EnumUtils.ParseEnum<ItemTypeId>(pair.Key)] = pair.Value.AsInt();
                }
            }
            return result;
        }

        /// <summary>
        /// A list of {"colors": [ColorId names], "amount": n}.
        /// </summary>
        private static List<ColorWinningCondition> ParseColorWinningConditions(JSONNode node)
        {
            if (node == null)
            {
                return new List<ColorWinningCondition>();
            }
            // A condition without amount gets 0, and one without colors gets an empty list.
            return node.ToList(item => new ColorWinningCondition()
            {
                colors = ParseEnumList<ColorId>(item.GetNode(COLORS_KEY)),
                amount = item.GetInt(AMOUNT_KEY, 0)
            });
        }

        /// <summary>
        /// A list of {"t": SpawningItemType name, "p": probability, "hp": hitpoints}; each item
        /// carries the running total of the probabilities.
        /// </summary>
        private static List<SpawningItem> ParseSpawningSet(JSONNode node)
        {
            var result = new List<SpawningItem>();
            if (node == null)
            {
                return result;
            }
            // The total starts at 0 and is handed from item to item: each Update call gets the
            // total so far, and what it returns starts the next item, so the order of the list
            // matters.
            var accumulatedProbability = 0;
            foreach (var itemData in node.ToList(item => item))
            {
                var spawningItem = new SpawningItem();
                accumulatedProbability = spawningItem.Update(itemData, accumulatedProbability);
                result.Add(spawningItem);
            }
            return result;
        }

        private static BossBattle ParseBossBattle(JSONNode node)
        {
            // Only the node's presence makes a boss: a bossBattle node without bossCharacter still
            // gives a BossBattle with CharacterId.Default.
            if (node == null)
            {
                return null;
            }
            return new BossBattle()
            {
                bossCharacter = ParseEnum(node.GetString(BOSS_CHARACTER_KEY), CharacterId.Default)
            };
        }
    }
}
