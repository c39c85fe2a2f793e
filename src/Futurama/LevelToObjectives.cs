/*
 * Turns a level's winning conditions into objective data held in the injected outputs. It writes a
 * localized overall description to objectiveDescription and appends one ObjectiveProgress per
 * condition to objectiveProgressList. Type conditions come before colour conditions, both in
 * choosing the description and in the order of the list. If a level has no conditions, the
 * description is left untouched and nothing is added.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Localization;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
  public class LevelToObjectives : Command
  {
    [Inject]
    public ILevel level { get; set; }
    [Inject]
    public IList<ObjectiveProgress> objectiveProgressList { get; set; }
    [Inject]
    public ReturnValue<string> objectiveDescription { get; set; }
    [Inject]
    public ILocalizationService  localizationService { get; set; }
    [Inject]
    public IColors  colors { get; set; }

    public override void Execute()
    {
      // Compose the level overall objective description
      if (level.typeWinningConditions.Count > 0) {
        List<ItemTypeId>  itemTypes = new List<ItemTypeId>(level.typeWinningConditions.Keys);
        // Only the first key, in the dictionary's enumeration order, decides the description, even
        // when the level has several type conditions.
        ItemTypeId  itemType = itemTypes[0];
        string  objectiveToken = itemType.ToString().ToLower();
        // The three drop types share one text key, so Drop2 gives "objective_drop" rather than
        // "objective_drop2".
        if (itemType == ItemTypeId.Drop1 ||
            itemType == ItemTypeId.Drop2 ||
            itemType == ItemTypeId.Drop3) {
          objectiveToken = "drop";
        }
        this.objectiveDescription.value = localizationService.GetText(string.Format("objective_{0}", objectiveToken));
      }
      else if (level.colorWinningConditions.Count > 0) {
        // Colour conditions set the description only when the level has no type conditions.
        this.objectiveDescription.value = localizationService.GetText("objective_gems");
      }

      // Composition the details of the objective progress list
      foreach (var pair in level.typeWinningConditions) {
        var requirement = pair.Value;
        // Each entry starts at 0, and its displayText is the required amount as a string, e.g.
        // "25".
        var objectiveProgress = new ObjectiveProgress(0, requirement, pair.Key);
        objectiveProgress.displayText = requirement.ToString();
        objectiveProgressList.Add(objectiveProgress);
      }

      // Colour entries are appended after all type entries.
      foreach (var condition in level.colorWinningConditions) {
        var requirement = condition.amount;
        var objectiveProgress = new ObjectiveProgress(0, requirement, condition.colors, colors);
        objectiveProgress.displayText = condition.amount.ToString();
        objectiveProgressList.Add(objectiveProgress);
      }
    }
  }
}
