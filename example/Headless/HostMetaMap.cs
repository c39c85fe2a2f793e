using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Alsanor.Futurama;
using Alsanor.Solvovio;
using UnityEngine;

namespace Headless
{
    /// <summary>
    /// The sidebar's and the meta map's part of the host. A sidebar tab's button opens its tab
    /// and calls the handlers of the parts it carries (the meta map's badge), so a press of
    /// either handler is a press of the button. A meta map's world character is pressed by its
    /// world's number, and a level node by its level's number, as the node shows it.
    /// </summary>
    public partial class Host
    {
        /// <summary>
        /// Presses the part that takes the press by its tab or its number, if the pressed parts
        /// are such; false if they are not.
        /// </summary>
        private static bool PressNumberedPart(List<MonoBehaviour> pressed, string name, int number)
        {
            var sidebar = pressed[0] as SidebarView;
            var tab = sidebar != null && name == "OnSwitchTab" ? sidebar.tabButtons[number] : pressed[0].GetComponent<SidebarTabButtonView>();
            if (tab != null)
            {
                sidebar = tab.GetComponentInParent<SidebarView>();
                sidebar.OnSwitchTab(Array.IndexOf(sidebar.tabButtons, tab));
                foreach (var part in tab.GetComponentsInChildren<MonoBehaviour>().Where(p => p.gameObject == tab.gameObject))
                {
                    foreach (var handler in Handlers(part.GetType()).Where(h => h.GetParameters().Length == 0))
                    {
                        Call(handler, part);
                    }
                }
                return true;
            }
            if (!(pressed[0] is MetaMapCharacter || pressed[0] is MetaMapLevelNode))
            {
                return false;
            }
            var numbers = pressed.Select(MapNumber).ToList();
            int index = numbers.IndexOf(number);
            if (index < 0)
            {
                throw new ArgumentException("the meta map shows " + name + " buttons numbered " + string.Join(", ", numbers.OrderBy(n => n)));
            }
            Call(Handlers(pressed[index].GetType()).First(h => h.Name == name), pressed[index]);
            return true;
        }

        /// <summary>
        /// What the open meta map shows, a world at a time: its name, whether it is locked or
        /// coming soon, else its stars, and the nodes of an unfolded world, with the locked ones
        /// marked; and the map tab's badge while it shows.
        /// </summary>
        private static void DescribeMetaMap(StringBuilder text)
        {
            var badge = UnityEngine.Object.FindObjectOfType<MetaMapNotificationBubbleView>();
            if (badge != null && badge.requestCounter.activeInHierarchy)
            {
                text.AppendLine("the map tab shows its badge");
            }
            var map = UnityEngine.Object.FindObjectOfType<MetaMapView>();
            if (map == null)
            {
                return;
            }
            var worlds = new List<string>();
            foreach (var character in map.GetComponentsInChildren<MetaMapCharacter>().OrderBy(MapNumber))
            {
                var world = character.GetComponentInParent<MetaMapWorldView>();
                string state = character.lockedIcon.gameObject.activeSelf ? "locked" : character.nameComingSoonGO.activeSelf ? "coming soon"
                    : world.masteredLabel.gameObject.activeSelf ? world.masteredLabel.text : world.starProgress.text + " stars";
                var nodes = world.GetComponentsInChildren<MetaMapLevelNode>().OrderBy(MapNumber).Select(node => node.label.text + (node.lockPanel.activeSelf ? " locked" : string.Empty)).ToList();
                worlds.Add("world " + MapNumber(character) + " \"" + character.nameLabel.text + "\" " + state + (nodes.Count > 0 ? ", levels " + string.Join(", ", nodes) : string.Empty));
            }
            text.AppendLine("meta map: " + string.Join(" | ", worlds));
        }

        /// <summary>
        /// A world character's world number, or the level number a node shows.
        /// </summary>
        private static int MapNumber(MonoBehaviour part)
        {
            var node = part as MetaMapLevelNode;
            if (node != null)
            {
                return int.Parse(node.label.text);
            }
            return (int)typeof(MetaMapCharacter).GetField("_worldIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(part);
        }
    }
}
