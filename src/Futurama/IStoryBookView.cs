/*
 * Declares a comic book view that starts from lists of comics and chapter names and reports entry
 * presses as two integers.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;


namespace Alsanor.Futurama
{
    public interface IStoryBookView : IWireableView
    {
        event Action<int, int> onEntryPressed;
        event Action onClosePressed;
        string titleText { set; }
        void SetEntryState( int worldId, int comicId, StoryBookComicEntry.StoryBookComicEntryState state );
        /// <summary>
        /// Both start positions default to zero when they are left out.
        /// </summary>
        void Init( List<StoryBookComicData> comics, List<string> chapters, int worldStart = 0, int comicStart = 0 );
    }
}
