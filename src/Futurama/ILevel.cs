/*
 * Unique Entitas level component with board size, move limit, companion settings, boss data, boost
 * lists, spawn rules, winning conditions, star thresholds and character data, together with grid
 * access by layer and type, cloning and serialisation.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Entitas.CodeGenerator;
using Alsanor.Futurama.Parser;

namespace Alsanor.Futurama
{
    [SingleEntity, Unique]
    public interface ILevel
    {
        string name { get; set; }
        int width { get; set; }
        int height { get; set; }
        int maxMoves { get; set; }
        CompanionTypeId companionType { get; set; }
        int companionRequiredCharge { get; set; }
        /// <summary>
        /// hasBoss has no setter while bossBattle has one, so this interface gives no way to set
        /// the flag directly.
        /// </summary>
        bool hasBoss { get;}
        bool superMergingEnabled { get; set; }
        List<BoostType> ingameBoosts { get; set;}
        List<BoostType> pregameBoosts { get; set; }                
        IList<ItemTypeId> preventItems { get; set; }
        IList<int> starThresholds { get; set; }
        IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
        IList<ColorWinningCondition> colorWinningConditions { get; set; }
        /// <summary>
        /// The spawn percentage, minimum and maximum amount maps are all keyed by string with int
        /// values.
        /// </summary>
        IDictionary<string, int> itemSpawnPercentages { get; set; }
        IDictionary<string, int> itemMinSpawnAmount { get; set; }
        IDictionary<string, int> itemMaxSpawnAmount { get; set; }                
        List<SpawningItem> spawningSet { get; set; }                        
        List<ColorId> colorSpawningOrder { get; set; }                
        CharacterId characterId { get; set; }
        string characterSkin { get; set; }        
        int acsMin { get; set; }
        int acsMax { get; set; }
        int maxCascades { get; set; }
        Level.BossBattle bossBattle { get; set; }
        /// <summary>
        /// A cell is addressed by a string layer id, a string type id and x and y; values are read
        /// and written as strings.
        /// </summary>
        string GetFromLayer(string layerId, string typeId, int x, int y);
        void SetToLayer(string layerId, string typeId, int x, int y, string value);
        bool IsObjectiveType(ItemTypeId typeId);
        /// <summary>
        /// GetMatrix returns a whole LevelMatrix for one layer and type pair.
        /// </summary>
        LevelMatrix GetMatrix(string layerId, string typeId);
        ILevel Clone();
        /// <summary>
        /// Serialize yields a dictionary from string keys to object values.
        /// </summary>
        IDictionary<string, object> Serialize();
        /// <summary>
        /// Maps an int score to an int star count.
        /// </summary>
        int GetStarsForScore(int score);
    }
}
