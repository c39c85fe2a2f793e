/*
 * Shares a screenshot with random text from a localization key base, with an overload that also
 * takes a Rect.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface INativeShareService
    {
        void ShareScreenshotWithRandomText(string localizationKeyBase);
        void ShareScreenshotWithRandomText(string localizationKeyBase, Rect rect);
    }
}
